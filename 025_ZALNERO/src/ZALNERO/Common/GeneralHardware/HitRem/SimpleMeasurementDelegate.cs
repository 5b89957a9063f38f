/*
 * Reports one reference level together with its measured level.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void SimpleMeasurementDelegate(double referenceLevel, double measuredLevel);
}
