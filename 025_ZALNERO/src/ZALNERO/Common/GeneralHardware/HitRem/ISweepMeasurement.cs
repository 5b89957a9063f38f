/*
 * A frequency sweep from StartFrequency to StopFrequency at a fractional-octave resolution, with
 * levels reported through NewMeasurement.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface ISweepMeasurement : IHitRemBase
    {
        SweepResolution Resolution { get; set; }
        int StartFrequency { get; set; }
        int StopFrequency { get; set; }
        event FrequencyMeasurementDelegate NewMeasurement;
    }
}
