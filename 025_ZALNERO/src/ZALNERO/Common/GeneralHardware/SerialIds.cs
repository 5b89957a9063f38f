/*
 * Special serial values: 0 for any hardware, -1 for any wired hardware.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    public enum SerialIds : Int64
    {
        AnyHardware = 0,
        AnyWiredHardware = -1,
    }
}
