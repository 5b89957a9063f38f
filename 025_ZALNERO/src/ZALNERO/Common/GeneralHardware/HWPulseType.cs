/*
 * Tone pulse mode, numbered Multi = 0, Single = 1, Continuous = 2.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    public enum HWPulseType
    {
        Multi = 0,
        Single,
        Continuous,
    }
}
