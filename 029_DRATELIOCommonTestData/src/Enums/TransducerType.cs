namespace DRATELIO.Common.TestData.Enums
{
    public enum TransducerType
    {
        Undefined,

        /// <summary>
        /// TDH39.
        /// </summary>
        TDH39,

        /// <summary>
        /// HDA200.
        /// </summary>
        HDA200,

        /// <summary>
        /// HDA280.
        /// </summary>
        HDA280,

        /// <summary>
        /// Bone_Tiny.
        /// </summary>
        B71,

        /// <summary>
        /// Bone_Small.
        /// </summary>
        A20,

        /// <summary>
        /// Ear_Plug.
        /// </summary>
        EAR3A,

        /// <summary>
        /// Ipod.
        /// </summary>
        EAR5A,

        /// <summary>
        /// Aided.
        /// </summary>
        CIR22,

        /// <summary>
        /// Intercom.
        /// </summary>
        KossR80,
        Holmco8103,

        /// <summary>
        /// DD45.
        /// </summary>
        DD45,

        /// <summary>
        /// BKH10.
        /// </summary>
        BKH10,

        /// <summary>
        /// Speaker:Front-[Ch.Right][L].
        /// </summary>
        FreeFieldPower,

        /// <summary>
        /// Speaker: Right[Ch.Right][R].
        /// </summary>
        FreeFieldLine,

        /// <summary>
        /// Speaker[L].
        /// </summary>
        FreeFieldSpeaker,

        /// <summary>
        /// Bone_Tiny forehead.
        /// </summary>
        B71Forehead,

        /// <summary>
        /// Telephonics TDH50.
        /// </summary>
        TDH50,

        /// <summary>
        /// Ear simulator combination TDH50.
        /// </summary>
        TDH50ArtificialEar,

        /// <summary>
        /// Ear simulator combination DD45.
        /// </summary>
        DD45ArtificialEar,

        /// <summary>
        /// EAR EAR3A with ear simulator.
        /// </summary>
        EAR3AEarSimulator,

        /// <summary>
        /// EAR EAR3A with high impedance tubing.
        /// </summary>
        EAR3AHighImpedance,

        /// <summary>
        /// EAR EAR3A with high impedance tubing and ear simulator.
        /// </summary>
        EAR3AHighImpedanceEarSimulator,

        /// <summary>
        /// Bone_Tiny with high impedance pad.
        /// </summary>
        B71HighImpedance,

        /// <summary>
        /// Bone_Tiny on forehead with high impedance pad.
        /// </summary>
        B71HighImpedanceForehead,

        /// <summary>
        /// HDA300.
        /// </summary>
        HDA300,

        /// <summary>
        /// Bone_Small.
        /// </summary>
        B81,

        /// <summary>
        /// Bone_Small - Bone_Small with forehead pad.
        /// </summary>
        B81Forehead,

        /// <summary>
        /// 10 Ohm tubing.
        /// </summary>
        IP30,

        /// <summary>
        /// 10 Ohm insert phone with ear simulator selected combination HA1 and HA2.
        /// </summary>
        IP30EarSimulator,

        /// <summary>
        /// Insert phone IP30 with high impedance tubing.
        /// </summary>
        IP30HighImpedance,

        /// <summary>
        /// Insert phone IP30 with high impedance tubing and ear simulator.
        /// </summary>
        IP30HighImpedanceEarSimulator,

        /// <summary>
        /// DD450.
        /// </summary>
        DD450,

        /// <summary>
        /// DD65.
        /// </summary>
        DD65,

        /// <summary>
        /// DD65v2.
        /// </summary>
        DD65v2,

        /// <summary>
        /// BERAphone.
        /// </summary>
        BERAphone,

        /// <summary>
        /// Ultra Slim Insert Phone EarTone Owa10.
        /// </summary>
        Owa,

        /// <summary>
        /// SnapProbe.
        /// </summary>
        SnapProbe,

        /// <summary>
        /// IP30 ear cup.
        /// </summary>
        IP30EarCup,

        /// <summary>
        /// ER-3A.
        /// </summary>
        ER36,

        // Names used by other parts.
        AirConductionLeft,
        AirConductionLeftStsb,
        AirConductionLeftStudy,
        AirConductionLeftTemporaryReferenceTone,
        AirConductionLeftTrbLf,
        AirConductionLeftTrbNf,
        AirConductionLeftTrbNfSd,
        AirConductionLeftTrbPd,
        AirConductionRight,
        AirConductionRightStsb,
        AirConductionRightStudy,
        AirConductionRightTemporaryReferenceTone,
        AirConductionRightTrbLf,
        AirConductionRightTrbNf,
        AirConductionRightTrbNfSd,
        AirConductionRightTrbPd,
        Automatic,
        BcLeft,
        BcLeftStsb,
        BcLeftStudy,
        BcLeftTemporaryReferenceTone,
        BcRight,
        BcRightStsb,
        BcRightStudy,
        Bone,
        HeadPhone,
        MaskingAirConductionLeft,
        MaskingAirConductionLeftStudy,
        MaskingAirConductionRight,
        MaskingAirConductionRightStudy,
        MaskingBcLeft,
        MaskingBcRight,
        MaskingSoundFieldLeft,
        MaskingSoundFieldRight,
        SoundFieldLeft,
        SoundFieldLeftStsb,
        SoundFieldRight,
        UnIntialized,
        IowProbe,
        CIR55,
        IowaProbe
    }
}
