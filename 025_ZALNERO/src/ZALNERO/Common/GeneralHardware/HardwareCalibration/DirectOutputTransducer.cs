/*
 * Numbers every output the hardware can drive directly: headsets, bone, free-field, probe, OAE and
 * electrode outputs in the low range, and test box, in-situ, loop and auxiliary speakers in higher
 * blocks.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public enum DirectOutputTransducer : int
    {
        Off = 0,
        Headset1Left = 1,
        Headset1Right = 2,
        Headset2Left = 3,
        Headset2Right = 4,
        Headset3Left = 5,
        Headset3Right = 6,
        Bone = 7,
        InsertMasking = 8,

        FreeFieldLine1 = 9,
        FreeFieldLine2 = 10,
        FreeFieldPower1 = 11,
        FreeFieldPower2 = 12,

        FreeFieldLine3 = 13,
        FreeFieldLine4 = 14,
        FreeFieldPower3 = 15,
        FreeFieldPower4 = 16,

        Bone2 = 17,
        Headset4Left = 18,
        Headset4Right = 19,

        ProbeSpeaker1 = 20,
        ProbeContra = 21,

        Contra = 22,
        ProbeSpeaker2 = 23,

        ExternalTestboxLoop = 27,

        RemSpeaker = 31,

        Oae1Speaker1 = 32,
        Oae1Speaker2 = 33,
        Oae2Speaker1 = 34,
        Oae2Speaker2 = 35,

        ElectricalElectrodeStimuli = 36,

        /// <summary>
        /// This block is not in numeric order: InsituSpeakerLeft = 515 and Right = 516 fall between
        /// 513 and the directional pair 529/530, and 514 is unused.
        /// </summary>
        TestboxSpeaker = 512,
        TestboxSpeakerExternal = 513,
        TestboxDirectionalLeft = 529,
        TestboxDirectionalRight = 530,
        InsituSpeakerLeft = 515,
        InsituSpeakerRight = 516,
        TestboxLoop = 768,

        /// <summary>
        /// 0x0301 is 769, one above TestboxLoop = 768.
        /// </summary>
        FreeFieldLoop = 0x0301,

        /// <summary>
        /// Line outputs use 0x040n and power outputs 0x041n, so AuxSpeaker3Power = 0x0412 differs
        /// from AuxSpeaker3Line = 0x0402 by 0x10.
        /// </summary>
        AuxSpeaker1Line = 0x0400,
        AuxSpeaker2Line = 0x0401,
        AuxSpeaker3Line = 0x0402,
        AuxSpeaker4Line = 0x0403,
        AuxSpeaker1Power = 0x0410,
        AuxSpeaker2Power = 0x0411,
        AuxSpeaker3Power = 0x0412,
        AuxSpeaker4Power = 0x0413,

        // Names used by the audiometer core and the device drivers.
        Both = 1044,
        Left = Headset1Left,
        Right = Headset1Right,
    }
}
