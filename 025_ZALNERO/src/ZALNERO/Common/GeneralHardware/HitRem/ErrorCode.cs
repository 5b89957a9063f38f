/*
 * Measurement error codes. GeneralError is -1, the sequential codes run from 1 to 7, and
 * SurpriseRemoved is 1 << 16 = 65536, a bit clear of all of them.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum ErrorCode
    {
        GeneralError                  = -1,
        None                          = 0,
        ReferenceMicrophoneRemoved    = 1,
        CouplerMicrophoneRemoved      = 2,
        SpeakerRemoved                = 3,
        ProbeLeftMicrophoneRemoved    = 4,
        ProbeRightMicrophoneRemoved   = 5,
        MaxLevelReached               = 6,
        SubstitutionLevelOutOfRange   = 7,
        SurpriseRemoved               = 1 << 16
    }
}
