/*
 * Describes one stored record in the host database; NOAHSession wraps these in pairs and its
 * factory reads and writes them. Its dates drive the adapter. CreateDate and ActionGroup decide a
 * session's displayed date through DisplayDateTime. After a new session is saved, the highest ID
 * among actions whose ActionGroup equals the session's date becomes the session Id. PublicData and
 * PrivateData are typed object, so consumers must cast them.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// An action is a single test performed during a session.
	/// It is identified by the module, time, o (actionA), i (actionIO) and contains a feature.
	/// Sub Actions shares module, time and contain a feature.
	/// </summary>
	public interface INoahXAction
	{
		/// <summary>
		/// Returns whether the action is valid or not.
		/// </summary>
		bool IsValid
		{
			get;
		}

		/// <summary>
		/// Creates a copy of the action.
		/// </summary>
		/// <returns>A IAction Object.</returns>
		INoahXAction Copy();

		/// <summary>
		/// Converts control downwards to requested format.
		/// </summary>
		/// <param name="ToFormat"></param>
		/// <param name="pVal"></param>
		void ConvertData(short ToFormat, out INoahXAction pVal);

		/// <summary>
		/// Standardize all properties and data.
		/// </summary>
		void ValidateData();

		/// <summary>
		/// The time this action was created
		/// </summary>
		DateTime CreateDate
		{
			// NOAHSession copies this into its UpdateDate, and DisplayDateTime falls back to it.
			get;
            set;
		}

		/// <summary>
		/// The time this action was last modified
		/// </summary>
		DateTime LastModifiedDate
		{
			get;
            set;
		}

		/// <summary>
		/// Initials of the user doing the test
		/// </summary>
		string UserInitials
		{
			get;
            set;
		}

        /// <summary>
        /// Returns the type of data this action contains
        /// </summary>
        INoahXDataType DataType
        {
            get;
            set;
        }

        /// <summary>
        /// Returns the device type for this action
        /// </summary>
        short DeviceType
        {
            get;
            set;
        }

		/// <summary>
		/// Optional comment for the action
		/// </summary>
		string Description
		{
			get;
            set;
		}

		/// <summary>
		/// The products referenced by this action. null if not defined
		/// </summary>
		INoahXActions ReferencedActions
		{
			get;
			set;
		}

		/// <summary>
		/// Supplemental, human readable data, describing this action.
		/// </summary>
		object PublicData
		{
			get;
            set;
		}

		/// <summary>
		/// Actual, machine readable data for this action.
		/// </summary>
		object PrivateData
		{
			get;
            set;
		}

		/// <summary>
		/// Index of this action in the collection it belongs to.
		/// </summary>
		int Index
		{
			get;
		}

		/// <summary>
		/// Returns the parent collection of actions this action belongs to.
		/// </summary>
		INoahXActions Parent
		{
			get;
		}

		/// <summary>
		/// Returns the session this action belongs to.
		/// </summary>
		INoahXModule Module
		{
			get;
		}

		/// <summary>
		/// Whether this action should be hidden from the user interface or not.
		/// </summary>
		bool Hidden
		{
			get;
            set;
		}

		/// <summary>
		/// The module ID the action belongs to
		/// </summary>
		int ModuleID
		{
			// A plain int, distinct from the ModuleId enum; IConfiguration.GetModuleIDFromAction
			// maps an action to the enum.
			get;
		}

        /// <summary>
        /// Action Group - sorts records inside session same so they belongs together
        /// </summary>
        DateTime ActionGroup
        {
            // NOAHSession.Save compares this for exact equality with a session's CreateDate when
            // looking up the new record. A value that differs by even one tick does not match.
            get;
            set;
        }

        INoahXProducts ReferencedProducts
        {
            get;
            set;
        }

        /// <summary>
        /// Read-only. NOAHSession.Save copies the highest matching value into the session's Id.
        /// </summary>
        int ID { get; }
	}
}
