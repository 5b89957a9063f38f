/*
 * Flags choosing which calibration areas are imported or exported. Audiometer bits occupy 0x100 to
 * 0x20000, impedance bits 0x8 to 0x20, and Dpoae, Teoae and Ep 0x100000 upward, so areas combine
 * without overlap.
 */
using System;

namespace ZALNERO.Common.GeneralHardware
{
    [Flags]
    public enum ImportExportOption
    {
        /// <summary>
        /// All sets every bit below the sign bit, so it includes each named flag.
        /// </summary>
        All = 0x7FFFFFFF,
        None = 0x0,
        /// <summary>
        /// Note that uploading Hardware can have several side effects.
        /// With PID theses old values may need recalculation.
        /// </summary>
        Hardware = 0x1,
        HIT = 0x2,
        REM = 0x4,

        // Audiometer
        AudHeadset1 = 0x100,
        AudHeadset2 = 0x200,
        AudHeadset3 = 0x400,      // Frontier
        AudBone = 0x800,
        AudInsertMasking = 0x1000,
        AudFreeFieldCalibration = 0x2000,
        AudFreeFieldCustomMax = 0x4000,
        AudAuxSpeakers = 0x8000,
        AudHeadset4 = 0x10000,    // Affiniti
        AudBone2 = 0x20000,       // Affiniti

        /// <summary>
        /// Covers bits 8 to 19, so it includes every audiometer flag from 0x100 through 0x20000 and
        /// none of the others.
        /// </summary>
        AudMask = 0xFFF00,

        // Impedance
        ImpMainboard = 0x8,
        ImpShoulderbox = 0x10,
        ImpProbe = 0x20,

        // Hit
        Dpoae = 0x100000,
        Teoae = 0x200000,
        Ep = 0x400000,

        // Names used by the audiometer core and the device drivers.
        Air = 0x40,
        AirIL = 0x80,
        AudiometerCalibration = 0x40000,
        Calibration = 0x80000,
        FreeFieldConfigruation = 0x800000,
        HighFrequency = 0x1000000,
        Insert = 0x2000000,
        Local = 0x4000000,
        Monitor = 0x8000000,
        Bone = AudBone,
        Default = All,
        FreeField = AudFreeFieldCalibration,
        InsertMasking = AudInsertMasking,
    }
}
