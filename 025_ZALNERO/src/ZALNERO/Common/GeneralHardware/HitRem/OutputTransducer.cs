/*
 * Numbers the measurement outputs consecutively from 0 to 22. In DirectOutputTransducer,
 * TestboxSpeaker is 512 and Headset1Left is 1, so these values cannot simply be cast between the
 * two enums.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum OutputTransducer : int
    {
        Off = 0,
        TestboxSpeaker = 1,
        TestboxSpeakerExternal = 2,
        InsituLeft = 3,
        InsituRight = 4,
        FreeFieldLine1 = 5,
        FreeFieldLine2 = 6,
        FreeFieldPower1 = 7,
        FreeFieldPower2 = 8,
        SpLine1 = 9,    // sp runs with software cal (i.e. no setting of the attenuator!)
        SpLine2 = 10,     // sp runs with software cal
        SpLine3 = 11,
        SpLine4 = 12,
        SpPower1 = 13,  // sp runs with software cal
        SpPower2 = 14,  // sp runs with software cal
        SpPower3 = 15,
        SpPower4 = 16,
        DirectionalSpeakerLeft = 17,
        DirectionalSpeakerRight = 18,
        Headset1Left = 19,
        Headset1Right = 20,
        Headset2Left = 21,
        Headset2Right = 22,

        // Names used by the audiometer core and the device drivers.
        FreeField1 = 23,
        FreeField1TD6 = 24,
        FreeField2 = 25,
        FreeField2TD6 = 26,
        FreeField3 = 27,
        FreeField3TD6 = 28,
        FreeField4 = 29,
        FreeField4TD6 = 30,
        FreeField5 = 31,
        FreeField5TD6 = 32,
        FreeField6 = 33,
        FreeField6TD6 = 34,
        NotSet = 35,
    }
}
