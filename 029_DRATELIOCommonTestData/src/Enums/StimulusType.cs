namespace DRATELIO.Common.TestData.Enums
{
    public enum StimulusType
    {
        /// <summary>
        /// Undefined.
        /// </summary>
        None,

        /// <summary>
        /// Pure tone.
        /// </summary>
        PureTone,

        /// <summary>
        /// Warble toen.
        /// </summary>
        WarbleTone,

        /// <summary>
        /// Broadband noise.
        /// </summary>
        BB,

        /// <summary>
        /// Lowpass noise.
        /// </summary>
        LP,

        /// <summary>
        /// Vighpass noise.
        /// </summary>
        HP,

        /// <summary>
        /// Narrowband noise.
        /// </summary>
        WB,

        // Names used by other parts.
        Sweep,
        Other,
        Ipsilateral,
        Contra,
        Decibel,
        DbSL,
        NonlinearTone,
        ShortsTone,
        LongPureTone,
        ChirpTone,
        CustomBandNoise,
        NBNWithDecay,

        // Other names of the members above.
        Undefined = None,
        Tone = PureTone,
        TonePure = PureTone,
        Frequency = PureTone,
        Broadband = BB,
        WideBandNoise = BB,
        WBN = BB,
        NarrowBandNoise = WB,
        NBN = WB,
        Ipsi = Ipsilateral
    }
}
