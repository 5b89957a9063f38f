/*
 * Tone switch on or off; the values are the bytes the device takes.
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum ToneSwitch
    {
        ON = 1,
        OFF = 0
    }
}
