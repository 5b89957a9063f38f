/*
 * Narrows action queries to given data types and a given module. INoahXSessions.Filter exposes one
 * filter per session collection, and that property is get-only. Callers therefore edit DataTypes
 * and Module in place, call Reset to clear them, or work on a separate instance made by Copy.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	/// <summary>
	/// A INoahSessionFilter object is used when querying for data.
	/// </summary>
	public interface INoahXSessionFilter
	{
		/// <summary>
		/// A session contains different types of data. Since data for totally unrelated modules (and different access objects like client and session) now are stored in the same ("logical") session a filter is required when querying for data.
		/// </summary>
		INoahXDataTypes DataTypes
		{
			get;
			set;
		}

		/// <summary>
		/// A filter to require data from specific modules.
		/// </summary>
		INoahXModule Module
		{
			get;
			set;
		}

        /// <summary>
        /// NOT SUPPORTED BY HIMSA - USE PATIENT
        /// An array of modules to filter data on.
        /// </summary>
        INoahXSessions Parent
        {
            get;
        }

		/// <summary>
		/// Creates a copy of the session filter
		/// </summary>
		/// <returns>A new instance of type IDataType</returns>
		INoahXSessionFilter Copy();

		/// <summary>
		/// Resets the filter
		/// </summary>
		void Reset();
	}
}
