/*
 * Names the transducer models a device can report, with Undefined first so that
 * default(TransducerType) is Undefined. No member has an explicit value, so each member's number
 * is its position in the list: TDH39 is 1, B71 is 7, FreeFieldPower is 10, HDA300 is 19 and
 * EverestProbe is 29. Inserting or reordering a member renumbers every member after it.
 */
namespace ZALNERO.Common.GeneralHardware.Common
{
    /// <summary>Transducer types used by all devices.</summary>
    public enum TransducerType
    {
        /// <summary>This is used when the device can not read any information about the type of transducer connected to the hardware.</summary>
        Undefined,
        /// <summary>Headphone transducer</summary>
        TDH39,
        /// <summary>Headphone transducer </summary>
        HDA200,
        /// <summary>Headphone transducer </summary>
        HDA280,
        /// <summary>Insert Earphone</summary>
        EAR3A,
        /// <summary>Insert Earphone</summary>
        EAR5A,
        CIR22,
        /// <summary>Bone conductor transducer</summary>
        B71,
        KH10,
        KossR80,
        /// <summary>This is a free field power speaker connected either directly to the audiometer or via a power unit.</summary>
        FreeFieldPower,
        /// <summary>This is a free field speaker connected directly to the audiometer.</summary>
        FreeFieldLine,
        FreeFieldSpeaker,
        BeraPhone,
        CIR55,
        /// <summary>
        /// IowProbe (15), OwaProbe (22) and IowaProbe (23) are distinct members with distinct
        /// values.
        /// </summary>
        IowProbe,
        EARABR,
        EarCupSanibel,
        DD45,
        /// <summary>Headphone transducer</summary>
        HDA300,
        /// <summary>Bone conductor transducer</summary>
        B81,
        IP30,
        OwaProbe,
        IowaProbe,
        IP30ABR,
        EarCupSanibelIP30,
        DD450,
        DD65,
        SnapProbe,
        EverestProbe,
    }
}
