/*
 * How the tone switch presents the tone; the values are the device's mode codes.
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum ToneSwitchType
    {
        TONE_CONTINUOUS = 1,
        TONE_PUSLE = 2,
        TONE_REV_PULSE = 3
    }
}
