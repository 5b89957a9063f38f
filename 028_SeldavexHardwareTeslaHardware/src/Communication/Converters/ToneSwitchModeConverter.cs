/*
 * Builds a map, through Create only, from steady and pulsed tone switching to 0x01 and 0x02. The
 * private constructor prevents an empty instance from being built elsewhere.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication.Converters
{
    internal class ToneSwitchModeConverter : SingleConverter<ToneSwitchMode, byte>
    {
        public static ToneSwitchModeConverter Create()
        {
            ToneSwitchModeConverter newConverter = new ToneSwitchModeConverter();
            newConverter.Add(ToneSwitchMode.Steady, 0x01);
            newConverter.Add(ToneSwitchMode.Pulsed, 0x02);
            return newConverter;
        }

        private ToneSwitchModeConverter()
        {
        }
    }
}
