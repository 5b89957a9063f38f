/*
 * Reports one attack/release sample: its time plus the reference and measured levels.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void AttackReleaseMeasurementDelegate(int time, double referenceLevel, double measuredLevel);
}
