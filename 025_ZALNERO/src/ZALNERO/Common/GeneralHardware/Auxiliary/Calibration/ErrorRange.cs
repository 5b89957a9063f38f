/*
 * Members start at 1, so default(ErrorRange), which is 0, matches no member.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary.Calibration
{
    public enum ErrorRange
    {
        ToLow = 1,
        InRange = 2,
        ToHigh = 3
    }
}
