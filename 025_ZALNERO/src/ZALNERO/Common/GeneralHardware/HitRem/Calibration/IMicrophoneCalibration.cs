/*
 * Calibrates an input transducer at one frequency and level and reports the measured reference
 * level through an event.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface IMicrophoneCalibration : IMeasurement
    {
        InputTransducer InputTransducer { get; set; }
        int Frequency { get; set; }
        double CalibrationLevel { get; set; }

        event MeasuredReferenceLevelDelegate MeasuredReferenceLevel;
    }
}
