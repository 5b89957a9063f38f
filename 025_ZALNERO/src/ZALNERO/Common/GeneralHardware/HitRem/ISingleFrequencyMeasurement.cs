/*
 * Reports the reference and measured levels at the configured frequency.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface ISingleFrequencyMeasurement : IHitRemBase
    {
        event FrequencyMeasurementDelegate NewMeasurement;
    }
}
