/*
 * Per-channel tone inputs; value 1 is Wable_tone on channel 1 but NB on channel 2.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWToneInputChannel1
    {
        Undefined = -1,
        Tone = 0,
        Wable_tone,
        NB,
    }
    public enum HWToneInputChannel2
    {
        Undefined = -1,
        Tone = 0,
        NB,
        WN,
    }
}
