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
        Words
    }
}
