/*
 * Maps pure tone to 1 and fast blipped to 2. Off and DefaultT2 are both 0, the byte ResetAll sends
 * for no signal.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal class SignalTypeConverter : SingleConverter<SignalType, byte>
    {
        public const byte Off = 0;

        public SignalTypeConverter()
        {
            Add(SignalType.PureTone, 1);
            Add(SignalType.FastBlipped, 2);
            DefaultT2 = 0;
        }
    }
}
