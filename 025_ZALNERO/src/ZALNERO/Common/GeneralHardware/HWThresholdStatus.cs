/*
 * Threshold outcome codes, from Heard = 0 counting up to CouldNotTest = 6.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWThresholdStatus
    {
        Undefined = -1,
        Heard = 0,
        NotHeard,
        NoReaction,
        HeardCenter,
        HeardRight,
        HeardLeft,
        CouldNotTest
    }
}
