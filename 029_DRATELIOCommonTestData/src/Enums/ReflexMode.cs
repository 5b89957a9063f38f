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
        CONTRA
    }
}
