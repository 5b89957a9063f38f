namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Line style for bone conduction display.
    /// </summary>
    public enum BCLineStyleEnum
    {
        /// <summary>
        /// Unspecified value.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        None,

        /// <summary>
        /// Dashed line
        /// </summary>
        Dashed,

        /// <summary>
        /// Solid line
        /// </summary>
        Solid,

        /// <summary>
        /// No line
        /// </summary>
        NoLine,
    }
}
