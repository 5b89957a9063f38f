/*
 * What changed on a channel of the new audiometer; the update handler collects the flags and acts
 * on them in its stages.
 */
using System;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    [Flags]
    internal enum UpdateType
    {
        None = 0,
        Output = 0x0001,
        Signal = 0x0002,
        Filter = 0x0004,
        Frequency = 0x0008,
        Level = 0x0010,
        LevelMode = 0x0020,
        ExtendedRange = 0x0040,
        ToneSwitch = 0x0080,
        ToneSwitchMode = 0x0100,
        AmPulse = 0x0200,
        PulseSettings = 0x0400,
        FreeFieldMode = 0x0800,
        All = 0x0FFF,
    }
}
