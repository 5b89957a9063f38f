/*
 * Selects the form of the delay result: raw, period or time.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum DelayMeasureType
    {
        Raw = 0,
        Period = 1,
        Time = 2
    }
}
