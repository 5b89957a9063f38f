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

        // Names used by other parts.
        Dotted,
        AllLeft,
        AllRight,
        LeftLeftRightRight,
        NotSized,
        eBC_Unmasked,

        // Other names of the members above.
        Undefined = None,
        Unknown = None
    }
}
