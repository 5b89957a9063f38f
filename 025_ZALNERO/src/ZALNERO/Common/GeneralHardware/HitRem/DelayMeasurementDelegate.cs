/*
 * Deliver delay values, or paired arrays of reference and measured time-domain samples.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void DelayMeasurementDelegate(double[] delays);
    public delegate void DelayTimeMeasurementDelegate(double[] referenceSamples, double[] measuredSamples);
}
