/*
 * A Flags enum: Ch1Ch2 is Channel1 | Channel2, which is 3, and NoChannel is 0.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    using System;

    [Flags]
    public enum EPChannel
    {
        NoChannel = 0x00,
        Channel1 = 0x01,
        Channel2 = 0x02,
        Ch1Ch2 = Channel1 | Channel2
    }
}
