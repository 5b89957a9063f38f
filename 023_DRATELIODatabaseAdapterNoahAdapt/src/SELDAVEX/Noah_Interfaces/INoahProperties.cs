namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    /// <summary>
    /// An interface to get and prepare relevant NoahProperties setting for easier
    /// unit testing.
    /// </summary>
    /// <seealso cref="NoahProperties"/>
    public interface INoahProperties
    {
        /// <summary>
        /// Gets the PrivateDataMaxSize.
        /// </summary>
        int? PrivateDataMaxSize { get; }

        /// <summary>
        /// Gets the PublicDataMaxSize.
        /// </summary>
        int? PublicDataMaxSize { get; }
    }
}
