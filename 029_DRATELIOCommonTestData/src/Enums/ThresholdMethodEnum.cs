namespace DRATELIO.Common.TestData.Enums
{
    public enum ThresholdMethodEnum
    {
        None,

        /// <summary>
        ///  Tasten.
        ///  Button press.
        /// </summary>
        Manual,

        /// <summary>
        /// Steigend.
        /// Ascending.
        /// </summary>
        HughsonWestlake,

        /// <summary>
        /// Manuell.
        /// Manual.
        /// </summary>
        SecondaryManual,

        // Names used by other parts.
        GinanClinical,
        WeberHotBox,
        ManualWithoutResult,
        eThreshold,

        // Other names of the members above.
        Normal = Manual,
        Hughson = HughsonWestlake,
        Automatic = HughsonWestlake
    }
}
