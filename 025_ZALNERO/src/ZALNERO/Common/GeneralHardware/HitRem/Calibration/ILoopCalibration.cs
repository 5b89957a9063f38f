/*
 * Stores a short calibration value for the chosen input transducer.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface ILoopCalibration : IMeasurement
    {
        InputTransducer InputTransducer { get; set; }

        short CalibrationValue { get; set; }
    }
}
