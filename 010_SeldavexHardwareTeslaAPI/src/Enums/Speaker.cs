/*
 * Output of a channel; the values are the device's output codes (1 is no output).
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum Speaker
    {
        Left = 2,
        Right = 3,
        None = 1
    }
}
