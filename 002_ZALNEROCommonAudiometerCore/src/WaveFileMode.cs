/*
 * The wave source the classic audiometer's channels use: the loaded wave file, internal sound
 * (ILTASS or TEN noise), or both at once, which is refused.
 */
using System;

namespace ZALNERO.Common.AudiometerCore
{
    [Flags]
    internal enum WaveFileMode
    {
        None = 0,
        LoadedWaveFile = 1,
        InternalSound = 2,
        Both = LoadedWaveFile | InternalSound,
    }
}
