/*
 * Swept equivalent-input noise: tone results for each frequency, plus noise levels from a silent
 * period whose length SilentTime sets.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IEqInputNoiseSweptMeasurement : ISweepMeasurement
    {
        int SilentTime { get; set; }
        event FrequencyMeasurementDelegate NewToneMeasurement;
        event EqInputNoiseSweptMeasurementDelegate NewSilentMeasurement;
    }
}
