/*
 * Delivers an array of measured RMS values.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void RmsMeterMeasurementDelegate(double[] measured);
}
