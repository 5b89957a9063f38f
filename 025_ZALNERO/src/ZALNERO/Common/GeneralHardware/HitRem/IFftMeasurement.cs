/*
 * An FFT measurement on IHitRemBase with averaging, optional linearization, a wave-file stimulus,
 * a correction curve and an auxiliary signal. It delivers corrected and raw spectra, both per bin
 * and per octave band.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IFftMeasurement : IHitRemBase
    {
        double FrequencyStep { get; }
        int AverageCount { get; set; }
        int SingleMeasurementTime { get; } //in Milliseconds

        bool Linearization { get; set; }
        ILinearizationConditions LinearizationConditions { get; }

        string WaveFileName { get; set; }
        double CrestFactor { get; }

        FftCorrectionMethod CorrectionMethod { get; set; }
        CorrectionCurve OutputCorrection { get; set; }

        IAuxiliarySignal AuxiliarySignal { get; }

        double[] OctaveFrequencies { get; }

        /// <summary>
        /// All four events share one delegate type, so a single handler can subscribe to any of
        /// them.
        /// </summary>
        event FftMeasurementDelegate NewMeasurement;
        event FftMeasurementDelegate NewRawMeasurement;
        event FftMeasurementDelegate NewOctaveMeasurement;
        event FftMeasurementDelegate NewRawOctaveMeasurement;
    }
}
