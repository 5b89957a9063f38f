/*
 * Measurement error codes built as offsets from NoError = 0, running from LevelTooHigh at 2 to
 * ProbeRemovedFromEarUnderTest at 5; no member has value 1.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
	/// <summary>
	/// Error codes for measurements.
	/// </summary>
	public enum ErrorCode
    {
        NoError = 0,    // If no error.
        UndefinedError = -1, // If it throws error code, the code likes to handle the error but has decided to do it not.
        LevelTooHigh = NoError + 0x2,
        ShoulderBoxNotConected = NoError + 0x3,
        ProbeNotConnected = NoError + 0x4,
        ProbeRemovedFromEarUnderTest = NoError + 0x5,
    };
}
