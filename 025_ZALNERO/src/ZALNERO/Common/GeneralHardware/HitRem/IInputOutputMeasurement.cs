/*
 * Sets the start and stop levels, the resolution and the stimulus speed; results arrive as
 * reference/measured level pairs.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IInputOutputMeasurement : IHitRemBase
    {
        double Resolution { get; set; }
        double StartLevel { get; set; }
        double StopLevel { get; set; }
        double StimulusSpeed { get; set; }
        event SimpleMeasurementDelegate NewMeasurement;
    }
}
