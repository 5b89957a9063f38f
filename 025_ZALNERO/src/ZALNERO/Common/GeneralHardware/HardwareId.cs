/*
 * Numbers the supported device types. Windows modules, embedded modules, simulators and derived
 * models share one sequence from 1 to 35 with no gaps or repeats. Undefined = 0 is the value of an
 * unset field, and Offline sits at Int32.MaxValue, far above the sequence, so new ids can continue
 * at 36.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    public enum HardwareId
    {
        /// <summary>
        /// Zero is what an uninitialised field of this enum holds, so it reads as Undefined.
        /// </summary>
        Undefined = 0,

        //////////////////////////
        // Windows modules

        AD226v2 = 1, // Aeon
        AD629v2 = 2, // Verona
        AC40v2 = 3, // Contempo
        Titan = 4,

        /// <summary>
        /// Ids 5 to 9, together with 29 and 31 further down, are the members named as simulators;
        /// they do not form one contiguous range.
        /// </summary>
        AudSimulator = 5,
        ImpSimulator = 6,
        RemSimulator = 7,
        HitSimulator = 8,

        ASSRSimulator = 9,

        // The offline calculator should not need a new ID, actually.

        //////////////////////////
        // Embedded modules

        AA222 = 10, // Eden
        AA1200 = 11, // Belinda

        AC33 = 12, // Xeno

        AS216 = 13, // Novus

        // Snapshot does not have an ID.

        //////////////////////////
        // Windows modules

        AT235 = 14,
        AS608e = 15, // Select

        AD226 = 16, // Affiniti / Aeon
        AD229 = 17, // Affiniti
        AC40 = 18, // Contempo

        AT235v3 = 19,

        //////////////////////////
        // Embedded modules

        AA222v2 = 20, // Glasgow
        // External for HIs.

        // Embedded module	Included in HD (ID)
        MT10 = 21, // Novus Fit / Aiso	AS216 (13)
        MT10v2 = 22, // Novus Fit / Aiso VOCLite	AS216 (13)

        Otowave = 23, // AA222v2 (20)

        //////////////////////////
        // Windows modules

        Magnum = 24, // AS608e (15)
        Affinity = 25, // AD226 (16)
        Equinox = 26, // AD529 (17)

        MS50 = 27, // MS50 Nanox
        Libra = 28, // MS60 Zenetti
        LibraSimulator = 29,

        Eclipse = 30, // AT235 (14)

        TitanSimulator = 31,

        Eagle = 32, // AT237v2

        AD528 = 33,
        MontBlanc = 34,
        MonteBianco = 35,

        // Huge value.
        Offline = Int32.MaxValue,
    }
}
