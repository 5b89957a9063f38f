/*
 * Presents a Noah client's session collection as INoahXSessions, wrapping each session in a new
 * Noah4Session as it is read. Count and enumeration treat a missing collection as empty. The
 * Filter property hands out a wrapper around the collection's own filter and creates that filter
 * on first use, so filter changes made through the wrapper act on the Noah collection.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Himsa.Noah.Modules;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    /// <summary>
    /// This class wraps all sessions of a NOAH client. The user module should only work on one
    /// session at a time. However, there may be sessions hidden in the Sessions collection
    /// that the module should not touch. For example, NOAH records all examinations the user
    /// created. This information can be used for timely backups. A session is
    /// only visible to a module when the bit flag 'MODULE' is set in
    /// the DataType::Flags property of the first action in the session.
    /// </summary>
    /// <seealso cref="DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces.INoahXSessions" />
    internal class Noah4Sessions : INoahXSessions
    {
        private readonly Sessions m_sessions;

        public Noah4Sessions(Sessions sessions)
        {
            m_sessions = sessions;
            if (m_sessions != null)
                m_sessions.Filter = sessions.Filter;
        }

        /// <summary>
        /// A null collection reports zero instead of throwing.
        /// </summary>
        public int Count => m_sessions?.Count ?? 0;

        public INoahXSessionFilter Filter
        {
            get
            {
                if (m_sessions.Filter != null)
                {
                    return new Noah4SessionFilter(m_sessions.Filter);
                }
                // With no filter yet, an empty filter with an empty DataTypes is created and
                // stored on the collection, so later reads wrap this same filter object.
                SessionFilter sessionFilter = new SessionFilter();
                DataTypes dataTypes = new DataTypes();
                sessionFilter.DataTypes = dataTypes;
                m_sessions.Filter = sessionFilter;
                return new Noah4SessionFilter(m_sessions.Filter);
            }
        }

        /// <summary>
        ///     Returns the Session by its index.
        /// </summary>
        /// <seealso cref="DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces.INoahXSessions" />
        public INoahXSession this[int lIndex] => new Noah4Session(m_sessions[lIndex]);

        public INoahXClient Parent => throw new NotImplementedException();

        #region IEnumerable support

        /// <summary>
        /// The count is re-read on every step: for Count 3 the loop yields indexes 0, 1 and 2 and
        /// stops once index 2 fails 2 &lt; 2. A null or empty collection yields nothing.
        /// </summary>
        public IEnumerator<INoahXSession> GetEnumerator()
        {
            int index = -1;

            while (m_sessions != null && index < m_sessions.Count - 1)
            {
                index++;

                yield return new Noah4Session(m_sessions[index]);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        IEnumerator INoahXSessions.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

    }
}
