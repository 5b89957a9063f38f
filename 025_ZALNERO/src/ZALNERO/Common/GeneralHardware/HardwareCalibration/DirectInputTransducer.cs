/*
 * Numbers every input the hardware can route directly, from microphones and CD lines to test box,
 * in-situ, OAE and electrode inputs.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public enum DirectInputTransducer : int
    {
        Off = 0,
        Mic1 = 1,
        Mic2 = 2,
        CD1 = 3,
        CD2 = 4,
        TalkBack = 5,
        Mic3 = 6,
        /// <summary>
        /// TalkForward = 257, the block from 512 and ProbeMic = 769 sit far above the small codes
        /// 0–32, so those ranges never collide.
        /// </summary>
        TalkForward = 257,
        TestboxReference = 512,
        TestboxCoupler = 513,
        InsituReferenceLeft = 514,
        InsituReferenceRight = 515,
        InsituMeasureLeft = 516,
        InsituMeasureRight = 517,
        AuxCoupler1 = 518,
        AuxCoupler2 = 519,
        BkGrassReference = 520,
        BkGrassCoupler = 521,
        ProbeMic = 769,

        // test box holder
        InternTestBoxRightReferenceMic = 10,
        InternTestBoxRightCouplerMic = 11,
        ExternTestBoxLeftReferenceMic = 12,
        ExternTestBoxLeftCouplerMic = 13,
        ExternTestBoxRightReferenceMic = 14,
        ExternTestBoxRightCouplerMic = 15,

        InsituLeftTube2Mic = 18,
        InsituRightTube2Mic = 21,
        InternSkullSimulator = 22,
        ExternSkullSimulator = 23,

        SoundRoomMonitor = 24,

        Oae1 = 25,
        Oae2 = 26,

        Electrode1 = 27,
        Electrode2 = 28,
        Electrode3 = 29,
        Electrode4 = 30,

        /// <summary>
        /// Values 7–9, 16, 17, 19 and 20 are unassigned, so casting one of them gives an unnamed
        /// value.
        /// </summary>
        OldAbrLeft = 31,
        OldAbrRight = 32
    }
}
