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
        WB
    }
}
