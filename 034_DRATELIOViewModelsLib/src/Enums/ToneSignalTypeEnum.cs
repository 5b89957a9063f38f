/*
 * Tone signal kinds, with None as the zero default.
 */
namespace DRATELIO.ViewModelsLib.Enums
{
    public enum ToneSignalTypeEnum
    {
        None = 0,
        Steady = 1,
        Pulse = 2,
        Warble = 3,
        PulseWarble = 4
    }
}
