namespace DRATELIO.Common.TestData.Enums
{
    public enum SubMeasurementTypesEnum
    {
        Undefined = -1,

        /// <summary>
        /// Hörschwelle in dB HL.
        /// Threshold in dB HL.
        /// </summary>
        HL,

        /// <summary>
        /// Most Comfortable Loudness in dB HL.
        /// Most Comfortable Loudness in dB HL.
        /// </summary>
        MCL,

        /// <summary>
        /// Unbehaglichkeitsschwelle in dB HL.
        /// Uncomfortable level in dB HL.
        /// </summary>
        UCL,

        /// <summary>
        /// Sprachdrucksschwelle in dB HL.
        /// Speech reception level in dB HL.
        /// </summary>
        SRT,

        /// <summary>
        /// Wortverstehen in Prozent für bestimmten Schalldruckpegel (dB HL).
        /// Percent of words understood for a given sound pressure level (dB HL).
        /// </summary>
        WRS,

        /// <summary>
        /// Zahlen.
        /// </summary>
        Numbers,

        /// <summary>
        /// Wörter.
        /// </summary>
        Words,

        // Names used by other parts.
        AdditionalPoints,
        Categorical,
        Discomfort,
        DummyMeasurementSDTQuietUncomfortable,
        Ent,
        FreeField,
        Freiburg_SRT,
        Freiburg_Speech,
        FreiburgerItem,
        FreiburgerMcl,
        FreiburgerSrt,
        FreiburgerSrtMeasurement,
        Halthoerschwelle,
        Hearing,
        HighFrequencyMeasurement,
        Left,
        Masking,
        MaskingThreshold,
        Measurement,
        NoTravelCurve,
        ReferenceMeasurement,
        Right,
        Screen,
        Speech,
        SpeechAudiometriePressfree,
        SpeechAudiometrySrt,
        SpeechDiscrimination,
        SpeechTest_Bisgaard,
        StandardMeasurement,
        Stsb,
        SupraThreshold,
        Test,
        Tinnitus,
        Tone,
        UnDefinedMeasurement,
        Warble,
        eAudioScan,
        eFreiburger,
        eOther,
        eSpeech,
        eSpeechInNoise,
        Unknown,

        // Other names of the members above.
        Mcl = MCL,
        LoudnessMCL = MCL,
        Komfortbereich = MCL,
        MostComfortable = MCL,
        Ucl = UCL,
        LoudnessUCL = UCL,
        Ungemuetlichkeitsschwelle = UCL,
        Uncomfortable = UCL,
        Unspecified = Undefined,
        None = Undefined,
        Null = Undefined,
        Threshold = HL,
        HearingLoss = HL,
        MeasurementResults = HL
    }
}
