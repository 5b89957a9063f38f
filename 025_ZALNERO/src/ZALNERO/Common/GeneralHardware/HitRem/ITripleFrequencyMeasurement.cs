/*
 * Adds a second and a third frequency to the base Frequency and reports reference/measured level
 * pairs.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface ITripleFrequencyMeasurement : IHitRemBase
    {
        int Frequency2 { get; set; }
        int Frequency3 { get; set; }
        event SimpleMeasurementDelegate NewMeasurement;
    }
}
