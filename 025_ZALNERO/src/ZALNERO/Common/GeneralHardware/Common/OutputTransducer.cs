/*
 * Numbers the output transducers from Off = 0 to ContraPhoneProbeBox = 36 with no gaps. Every name
 * from InsituLeft (3) onward matches Audiometer.OutputTransducer at the same value.
 */
namespace ZALNERO.Common.GeneralHardware.Common
{
    public enum OutputTransducer
    {
        Off = 0,
        /// <summary>
        /// Codes 1 and 2 are the testbox speakers here but TandemLeft and TandemRight in the
        /// audiometer enum, so a cast by value at 1 or 2 changes the meaning. ICalibrationSetup
        /// resolves OutputTransducer to this enum through its enclosing namespace.
        /// </summary>
        TestboxSpeaker = 1,
        TestboxSpeakerExternal = 2,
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
