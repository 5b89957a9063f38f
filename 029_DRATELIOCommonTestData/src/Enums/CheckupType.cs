namespace DRATELIO.Common.TestData.Enums
{
    public enum CheckupType
    {
        /// <summary>
        /// A mandatory screening diagnosis.
        /// </summary>
        Mandatory,

        /// <summary>
        /// The offered diagnostic.
        /// </summary>
        Offered,

        /// <summary>
        /// Requested screening diagnosis.
        /// </summary>
        Requested
    }
}
