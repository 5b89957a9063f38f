/*
 * Exposes start-up details of the module as two read-only values: an untyped IMCClient object that
 * callers must cast, and a nullable ModuleId.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	/// <summary>
	/// Returns NOAH launch info.
	/// </summary>
	public interface INoahLaunchInfo
	{
		/// <summary>
		/// Returns the last used IMC Client for communication with the IMC Server
		/// </summary>
		object IMCClient
		{
			get;
		}

        /// <summary>
        /// Returns the ModuleId the Module was started with or null if there is no ID
        /// </summary>
        int? ModuleId { get; }
    }
}
