/*
 * An FFT measurement over a list of measuring transducers. It keeps the averaging, linearization,
 * wave-file and correction settings of the single-input FFT, but each result arrives as a jagged
 * array of levels.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public interface IFftMultiInputsMeasurement : IHitRemBase
    {
        IList<InputTransducer> MeasuringTransducers { get; set; }   // more then two

        double FrequencyStep { get; }
        int AverageCount { get; set; }
        int SingleMeasurementTime { get; } //in Milliseconds

        bool Linearization { get; set; }
        ILinearizationConditions LinearizationConditions { get; }

        string WaveFileName { get; set; }
        double CrestFactor { get; }

        FftCorrectionMethod CorrectionMethod { get; set; }
        CorrectionCurve OutputCorrection { get; set; }

        event FftMultiInputsMeasurementDelegate NewMeasurement;
        event FftMultiInputsMeasurementDelegate NewRawMeasurement;
    }
}
