/*
 * Reports the battery current measured at a given frequency.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public delegate void BatteryCurrentDelegate(int frequency, double current);
}
