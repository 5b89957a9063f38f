/*
 * Maps level modes to short codes, sound pressure to 0 and hearing level to 1, through a two-way
 * converter.
 */
using ZALNERO.Common.CommonTools.ConvertTools;
using ZALNERO.Common.GeneralHardware.Audiometer;


namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal class LevelModeConverter : DualConverter<LevelMode, short>
    {
        public LevelModeConverter()
        {
            Add(LevelMode.SoundPressure, 0);
            Add(LevelMode.Hearing, 1);
        }
    }
}
