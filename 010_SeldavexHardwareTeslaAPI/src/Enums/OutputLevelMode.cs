/*
 * The unit of the output level: dB SPL is zero and dB HL is one, as the device codes them.
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum OutputLevelMode
    {
        cdBSpl = 0,
        cdBHL = 1
    }
}
