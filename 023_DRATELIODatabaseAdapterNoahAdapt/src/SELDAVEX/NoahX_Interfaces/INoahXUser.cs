/*
 * The host's logged-in user, read-only apart from the caller-defined Setup. NOAHSession builds its
 * examiner from it, and NOAHUser forwards its own Name and Initials to it.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	/// <summary>
	/// A user is a person using the system.
	/// Users should log in and a user id should be associated with each client object (retrieved by id) and/or session (session identifier in ident).
	/// </summary>
	public interface INoahXUser
	{
		/// <summary>
		/// The two initials of the user.
		/// </summary>
		string Initials
		{
			get;
		}

		/// <summary>
		/// The name of the user.
		/// </summary>
		string Name
		{
			get;
		}

		/// <summary>
		/// User defined data.
		/// </summary>
		object Setup
		{
			get;
			set;
		}
	}
}
