/*
 * A Flags enum: Both is Left | Right, which is 3, and Unspecified is 0.
 */
namespace ZALNERO.Common.GeneralHardware.DeviceSync
{
    using System;

    [Flags]
    public enum Side
    {
        Unspecified = 0,
        Left = 1,
        Right = 2,
        Both = Left | Right
    }
}
