/*
 * Tube calibration between reference and measuring transducers, yielding a read-only curve over
 * the listed frequencies. The data exists both locally and in hardware, with a separate delete for
 * each, plus Reload and Save.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface ITubeCalibration : IMeasurement
    {
        double InputLevel { get; }
        OutputTransducer OutputTransducer { get; set; }
        InputTransducer RefenceTransducer { get; set; }
        InputTransducer MeasuringTransducer { get; set; }

        double[] CalibrationCurve { get; }

        bool IsMicrophoneCalibrated(InputTransducer transducer);

        int[] Frequencies { get; }
        int StopFrequency { get; }
        bool IsLocalData { get; }

        void DeleteLocalData();
        void DeleteHardwareData();
        void Reload();
        void Save();

        event FrequencyMeasurementDelegate NewMeasurement;
    }
}
