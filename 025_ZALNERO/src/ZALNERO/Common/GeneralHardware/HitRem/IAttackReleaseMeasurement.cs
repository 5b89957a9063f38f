/*
 * Sets the low and high levels, the pre-stimulus and measurement times and the resolution, and
 * reports timed samples through NewMeasurement.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IAttackReleaseMeasurement : IHitRemBase
    {
        double LowLevel { get; set; }
        double HighLevel { get; set; }
        int PreStimulusTime { get; set; }
        int MeasurementTime { get; set; }
        int Resolution { get; set; }
        event AttackReleaseMeasurementDelegate NewMeasurement;
    }
}
