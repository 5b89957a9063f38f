namespace DRATELIO.Common.TestData.Enums
{
    public enum ReflexMode
    {
        /// <summary>
        /// Undefined reflex mode.
        /// </summary>
        None,

        /// <summary>
        /// Ipsilateral reflex mode.
        /// </summary>
        IPSI,

        /// <summary>
        /// Contralateral reflex mode.
        /// </summary>
        CONTRA,

        // Names used by other parts.
        Ascending,
        Descending,

        // Other names of the members above.
        Ipsi = IPSI,
        Ipsilateral = IPSI,
        Reflex = IPSI,
        Contra = CONTRA,
        Contralateral = CONTRA
    }
}
