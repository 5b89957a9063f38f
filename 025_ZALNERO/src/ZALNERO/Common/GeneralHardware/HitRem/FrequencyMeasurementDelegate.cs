/*
 * Reports the reference and measured levels at one frequency.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void FrequencyMeasurementDelegate(int frequency, double referenceLevel, double measuredLevel);
}
