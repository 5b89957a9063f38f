/*
 * Builds a map, through Create only, from None, PureTone and FastBlipped to 0x00, 0x01 and 0x02.
 * These are the same three signal types HardwareFeatures lists as supported.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication.Converters
{
    internal class SignalConverter : SingleConverter<SignalType, byte>
    {
        public static SignalConverter Create()
        {
            SignalConverter newConverter = new SignalConverter();
            newConverter.Add(SignalType.None, 0x00);
            newConverter.Add(SignalType.PureTone, 0x01);
            newConverter.Add(SignalType.FastBlipped, 0x02);
            return newConverter;
        }

        private SignalConverter()
        {
        }
    }
}
