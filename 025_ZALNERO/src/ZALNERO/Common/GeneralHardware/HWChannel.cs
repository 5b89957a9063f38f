/*
 * Channel selector; All follows Ch2 implicitly and so equals 2.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWChannel
    {
        Unknown = -1,
        Ch1 = 0,
        Ch2 = 1,
        All
    }
}
