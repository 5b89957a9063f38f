/*
 * Equivalent-input noise at one or three frequencies. It inherits ITripleFrequencyMeasurement,
 * whose NewMeasurement sits beside the signal and silent-period events.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IEqInputNoiseMeasurement : IHitRemBase, ITripleFrequencyMeasurement
    {
        EqInputNoiseType EqInputNoiseType { get; set; }
        int SilentTime { get; set; }
        event SimpleMeasurementDelegate NewSignalMeasurement;
        event EqInputNoiseMeasurementDelegate NewSilentMeasurement;
    }
}
