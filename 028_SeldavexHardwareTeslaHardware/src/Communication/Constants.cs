/*
 * Shared communication constants: index zero, channel one, a level scale of 100, and two
 * microphone gain values.
 */
namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal static class Constants
    {
        internal const ushort Index0 = 0;
        internal const ushort Channel1 = 1;
        internal const float LevelScale = 100.0f;
        internal const float MicGainOff = 20.0f;
        internal const float MicGainOn = 40.0f;
    }
}
