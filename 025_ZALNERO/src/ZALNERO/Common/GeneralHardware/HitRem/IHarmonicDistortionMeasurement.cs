/*
 * Harmonic distortion on IHitRemBase. Each distortion event gives total, 2nd-order and 3rd-order
 * distortion, from the standard calculation and from two alternate ones, one of them in dB.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IHarmonicDistortionMeasurement : IHitRemBase
    {
        double FrequencyStep { get; }

        int SingleMeasurementTime { get; } //in Milliseconds

        event FftMeasurementDelegate NewFftMeasurement;       // can only be called when the HarmonicDistorsion2ndOrder is on!
        event NewDistorsionMeasurementDelegate NewMeasurement;
        event NewDistorsionMeasurementDelegate NewMeasurementAlternateCalculation;
        event NewDistorsionMeasurementDelegate NewMeasurementAlternateCalculationIndB;
    }
}
