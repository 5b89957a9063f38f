/*
 * A delay measurement built on IHitRemBase. MeasureType picks raw, period or time results and
 * AverageCount sets the averaging, while events deliver spectra, delays, and raw or processed time
 * samples.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IDelayMeasurement : IHitRemBase
    {
        DelayMeasureType MeasureType { get; set; }

        double FrequencyStep { get; }
        int AverageCount { get; set; }
        int SingleMeasurementTime { get; }
        string WaveFileName { get; set; }

        double[] PerformExactAnalysis();

        event FftMeasurementDelegate NewFftMeasurement;
        event DelayMeasurementDelegate NewMeasurement;
        event DelayTimeMeasurementDelegate NewRawTimeMeasurement;
        event DelayTimeMeasurementDelegate NewTimeMeasurement;
    }
}
