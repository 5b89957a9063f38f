/*
 * Deliver spectra either as paired reference and measured arrays or as a jagged array of measured
 * levels.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void FftMeasurementDelegate(double[] referenceLevels, double[] measuredLevels);
    public delegate void FftMultiInputsMeasurementDelegate(double[][] measuredLevels);
}
