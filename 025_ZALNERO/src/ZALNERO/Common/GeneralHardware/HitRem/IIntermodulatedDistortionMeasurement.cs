/*
 * Intermodulation distortion at a set frequency distance, with spectra and total, 2nd-order and
 * 3rd-order distortion delivered through events.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IIntermodulatedDistortionMeasurement : IHitRemBase
    {
        int FrequencyDistance { get; set; }

        double FrequencyStep { get; }

        int SingleMeasurementTime { get; } //in Milliseconds

        event FftMeasurementDelegate NewFftMeasurement;
        event NewDistorsionMeasurementDelegate NewMeasurement;
    }
}
