namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    /// <summary>
    /// Interface defining version specific information stored in NOAH table
    /// </summary>
    public interface INoahVersionInformation
    {
        /// <summary>
        /// Gets build number of the version
        /// </summary>
        int BuildNumber { get; }

        /// <summary>
        /// True if version is NEP 4.x
        /// </summary>
        bool IsNoahEngine4 { get; }

        /// <summary>
        /// Gets major version number
        /// </summary>
        int Major { get; }

        /// <summary>
        /// Gets minor version number
        /// </summary>
        int Minor { get; }

        /// <summary>
        /// Gets revision number of the version
        /// </summary>
        int Revision { get; }
    }
}
