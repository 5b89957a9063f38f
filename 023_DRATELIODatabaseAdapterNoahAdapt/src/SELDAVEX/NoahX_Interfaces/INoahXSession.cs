/*
 * One session of a patient in the host database: its actions, creation date, identifiers and
 * position in the patient's collection. NOAHSession.Save reaches the host's current session
 * through this interface and searches Actions for the record it has just written.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
	using System;

    /// <summary>
    /// NOT SUPPORTED BY HIMSA
    /// A session contains actions.
    /// </summary>
    public interface INoahXSession
	{

        /// <summary>
        /// NOT SUPPORTED BY HIMSA
        /// An array of the data entries that belongs to the session.
        /// </summary>
        INoahXActions Actions
		{
			get;
		}

        /// <summary>
        /// NOT SUPPORTED BY HIMSA
        /// The time this session started.
        /// </summary>
        DateTime CreateDate
		{
			get;
		}

        /// <summary>
        /// NOT SUPPORTED BY HIMSA
        /// A unique identifier for this session.
        /// </summary>
        int ID
		{
			get;
		}

        /// <summary>
        /// The index of the session in the client's collection.
        /// </summary>
        int Index
		{
			get;
		}

		/// <summary>
		/// NOT SUPPORTED BY HIMSA - USE PATIENT
        /// Returns the collection of sessions this session is part of.
		/// </summary>
		INoahXSessions Parent
		{
			get;
		}
	}
}
