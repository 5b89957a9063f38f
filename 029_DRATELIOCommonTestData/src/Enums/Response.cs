namespace DRATELIO.Common.TestData.Enums
{
    public enum Response
    {
        /// <summary>
        ///     Indeterminate outcome.
        /// </summary>
        Indeterminate = 0,

        /// <summary>
        ///     The negative result of a binary test, e. g. No, Failed, Negative, Impaired.
        /// </summary>
        No = 2,

        /// <summary>
        ///     The positive result of a binary test, e. g. Yes, Passed, Positive, Normal.
        /// </summary>
        Yes = 1
    }
}
