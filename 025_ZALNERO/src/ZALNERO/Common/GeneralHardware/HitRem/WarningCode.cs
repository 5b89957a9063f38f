/*
 * Warning causes passed to WarningDelegate handlers.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum WarningCode
    {
        None = 0,
        TooMuchNoise = 1,
        CurveOutOfLimits = 2,
        FileNotFound = 3
    }
}
