/*
 * An RMS measurement that reports reference and measured level pairs.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IRmsMeasurement : IHitRemBase
    {
        event SimpleMeasurementDelegate NewMeasurement;
    }
}
