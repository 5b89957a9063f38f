/*
 * Session states, each a distinct bit from 0x1 to 0x20, so values can be combined; for example,
 * Running | UserStopped = 0x22.
 */
namespace ZALNERO.Common.GeneralHardware.ASSR
{
    /// <summary>
    /// Describes the state a ASSR session.
    /// Finished depends on setup of PassResidualNoise value and internal AI pass rate algoritm.
    /// </summary>
    public enum ASSRTestStatus : int
    {
        Undefined              = 0x00000000,
        NewTest                = 0x00000001,
        Running                = 0x00000002,

        TestValueStopped       = 0x00000004, // Value has dropped.

        /// <summary>
        /// Time, residual noise and user stops are separate bits, so a status can tell which
        /// condition ended a subtest.
        /// </summary>
        TimeStopped            = 0x00000008,
        ResidualNoiseStopped   = 0x00000010,

        UserStopped            = 0x00000020

    }
}
