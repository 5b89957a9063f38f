using System.IO;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.NoahAdapter.CommonDbCompatibility
{
    /// <summary>
    /// Interface IExportHelpers.
    /// </summary>
    public interface IExportHelpers
    {
        /// <summary>
        /// make a new session and switches the session
        /// </summary>
        /// <param name="module">The module.</param>
        /// <returns>ISession.</returns>
        ISession NewSession(ModuleId module);

        /// <summary>
        /// make a new session and switches the session
        /// </summary>
        /// <param name="module">module</param>
        /// <param name="withUniqueId">create with guid</param>
        /// <param name="client">client to instert the new session in</param>
        /// <returns>session</returns>
        ISession NewSession(ModuleId module, 
                            bool withUniqueId, 
                            IPatient client);

        /// <summary>
        /// Exports the current session to stream, and it may still be altered
        /// </summary>
        /// <param name="theSession">The session.</param>
        /// <returns>Stream.</returns>
        Stream ExportCurrentSession(ISession theSession);

        /// <summary>
        /// Loads from a file into a session so that it can be read
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="module">The module.</param>
        /// <returns>ISession.</returns>
        ISession LoadSession(string fileName, ModuleId module);

        /// <summary>
        /// Gets the current client. useful for making a new session
        /// </summary>
        /// <returns>IPatient.</returns>
        IPatient GetcurrentClient();
    }
}
