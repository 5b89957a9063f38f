/*
 * Flag set naming probe, shoulder box and cable; Probe | Cable = 5.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    [Flags]
    public enum ErrorCodeSave : uint
    {
        None = 0,
        Probe = 1,
        ShoulderBox = 2,
        Cable = 4,
    }
}
