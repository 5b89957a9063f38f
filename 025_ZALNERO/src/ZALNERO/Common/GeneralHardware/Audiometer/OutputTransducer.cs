/*
 * Numbers the audiometer output transducers from Off = 0 to ContraPhoneProbeBox = 36 with no gaps,
 * so any int from 0 to 36 cast to this type names a member. IOneWirePlugSense and IUniqueIdReader
 * take this enum.
 */
namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    public enum OutputTransducer
    {
        Off = 0,
        /// <summary>
        /// Codes 1 and 2 mean TandemLeft and TandemRight here, while Common.OutputTransducer uses
        /// the same numbers for the two testbox speakers. Casting between the two enums by value
        /// changes the meaning only at 1 and 2.
        /// </summary>
        TandemLeft = 1,
        TandemRight = 2,
        InsituLeft = 3,
        InsituRight = 4,
        FreeFieldLine1 = 5,
        FreeFieldLine2 = 6,
        FreeFieldPower1 = 7,
        FreeFieldPower2 = 8,
        SpLine1 = 9,
        SpLine2 = 10,
        SpLine3 = 11,
        SpLine4 = 12,
        SpPower1 = 13,
        SpPower2 = 14,
        SpPower3 = 15,
        SpPower4 = 16,
        DirectionalSpeakerLeft = 17,
        DirectionalSpeakerRight = 18,
        ProbeCh2 = 19,
        ProbeIpsi = 20,
        ContraPhone = 21,
        Headset1Left = 22,
        Headset1Right = 23,
        Headset2Left = 24,
        Headset2Right = 25,
        Headset3Left = 26,
        Headset3Right = 27,
        Bone = 28,
        InsertMasking = 29,
        FreeFieldLeft = 30,
        FreeFieldRight = 31,
        AuxSpeaker1 = 32,
        AuxSpeaker2 = 33,
        AuxSpeaker3 = 34,
        AuxSpeaker4 = 35,
        ContraPhoneProbeBox = 36,// Virtual, not a physical output.
    }
}
