using System;
using System.Collections.Generic;

using SELDAVEX.Common.DatabaseInterface;

using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    /// <summary>
    /// Interface to describe the NOAH session generator
    /// </summary>
    public interface ISessionsGenerator
    {
        /// <summary>
        /// Creates new session set
        /// </summary>
        /// <returns>List of new sessions, new sessions are NOT saved in Database
        /// use <see cref="Save"/> to do so</returns>
        List<ISession> CreateSessionList();

        /// <summary>
        /// Load information from the transferred NoahX-Structures
        /// </summary>
        /// <param name="objA">NoahX container: object A</param>
        /// <param name="objB">NoahX container: object B</param>
        /// <param name="destination">Sessions or Session-Group</param>
        /// <returns>Was loading successful</returns>
        bool Load(INoahXAction objA, INoahXAction objB, ISession destination);

        /// <summary>
        /// Saves session or session-group in the Database
        /// </summary>
        /// <param name="session"></param>
        /// <param name="groupId"></param>
        void Save(ISession session, DateTime groupId);

        /// <summary>
        /// Updates existing session with new data from NOAHx
        /// </summary>
        /// <param name="objA">NoahX container: object A</param>
        /// <param name="objB">NoahX container: object B</param>
        /// <param name="source">The session to be updated</param>
        void Update(INoahXAction objA, INoahXAction objB, ISession source);
    }
}
