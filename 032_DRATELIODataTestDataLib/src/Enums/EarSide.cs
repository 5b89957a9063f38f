/*
 * Names the ear a measurement belongs to; no member has value 0, so default(EarSide) matches none
 * of them.
 */
using System;

namespace DRATELIO.Data.TestDataLib.Enums
{
    [Flags]
    public enum EarSide
    {
        Undefined = 1,
        Left = 2,
        Right = 3,
        Both = 4,

        // Other names of the members above.
        Unknown = Undefined
    }
}
