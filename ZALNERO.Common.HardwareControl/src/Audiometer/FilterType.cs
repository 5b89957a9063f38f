/*
 * The filter word sent to a channel's filter. The low 16 bits carry the secondary filter (hearing
 * aid and hearing loss simulation) as the core passes it on; the bits above select the output
 * filter. Several names of the device generations mean the same filter and share its value.
 */
using System;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    [Flags]
    public enum FilterType
    {
        None = 0,
        Unweighted = None,

        Linearized = 0x00010000,
        Linear = Linearized,

        Unlinearized = 0x00020000,
        NonLinear = Unlinearized,

        FreeFieldEquivalent = 0x00040000,
        EquivalentFreeField = FreeFieldEquivalent,
        FreeField = FreeFieldEquivalent,

        NoFilter = 0x00080000,
        HpFilter = 0x00100000,
        LpFilter = 0x00200000,

        /// <summary>
        /// The filters a transducer is calibrated with: L1000 for supra-aural phones, Standard for
        /// the others.
        /// </summary>
        L1000 = 0x00400000,
        Standard = 0x00800000,
    }
}
