/*
 * Records data for a level, signal and input over the listed frequencies up to StopFrequency,
 * exposes it as an array, can delete it, and reports sweep and FFT results.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
    public interface IPreRecordedDataCalibration : IMeasurement
    {
        int Level { get; set; }
        SignalType SignalType { get; set; }
        InputTransducer InputTransducer { get; set; }
        int[] Frequencies { get; }
        int StopFrequency { get; }
        double[] PreRecordedData { get; }

        void DeletePreRecordedData();

        event FrequencyMeasurementDelegate NewSweepMeasurement;
        event FftMeasurementDelegate NewFftMeasurement;
    }
}
