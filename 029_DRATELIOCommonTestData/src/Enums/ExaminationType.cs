namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Specify to the examination item.
    /// </summary>
    public enum ExaminationType
    {
        /// <summary>
        /// The initial examination. (Erstuntersuchung).
        /// </summary>
         Initial,

        /// <summary>
        /// The subsequent examination. (Nachkontrolle).
        /// </summary>
         Subsequent
    }
}
