/*
 * Signal source kinds with explicit numbers; default(InputTypesEnum) is Tone (0), not Undefined
 * (-1).
 */
namespace DRATELIO.Common.TestData.Enums
{
    public enum InputTypesEnum
    {
        Undefined = -1,

        Tone,

        WarbleTone,

        NB,

        WN,

        SN,

        CD,

        MIC,

        Wavefile1,

        /// <summary>
        /// Wavefile2 jumps to 10 so that Aux1 and Aux2 can take 8 and 9 after Wavefile1 at 7.
        /// </summary>
        Wavefile2 = 10,

        Aux1 = 8,

        Aux2 = 9,

        PediatricNoise = 11,

        // Names used by other parts.
        Pure,
        /// <summary>
        /// Pure takes 12 after PediatricNoise, so BB is 13 and each later name counts up by one.
        /// </summary>
        BB,
        BarrelFive,
        Click,
        OpticalClick,
        Speech,
        Continuous,
        Pulse,
        FEMALE_45_DEGREE,
        FEMALE_60_DEGREE,
        MALE_45_DEGREE,
        MALE_60_DEGREE,
        FreeTalk,
        FreiburgerMono,
        FreiburgerMonoNoise,
        LIVE_VOICE,
        NotMeasured,
        Off,
        STS,
        STSOverBerg,
        SineAIR,
        SineBC,
        Soundfield,
        SpeechStimulus,

        // Other names of the members above.
        Pure_Tones = Pure,
        /// <summary>
        /// Aliases share their target's number, so Pt equals Tone (0) and cannot be told apart from
        /// it.
        /// </summary>
        Pt = Tone,
        NoiseNarrow = NB,
        NarrowNoise = NB,
        WhiteNoise = WN,
        NoiseSpeech = SN,
        SpeechNoise = SN,
        Mic = MIC,
        NotDefined = Undefined,
        Unknown = Undefined
    }
}
