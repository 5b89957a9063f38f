/*
 * Wraps one Noah module API session for the database adapter, reading its actions, creation date
 * and id straight from the wrapped object.
 */
using System;
using Himsa.Noah.Modules;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation
{
    /// <summary>
    /// A NOAH session is a collection of NOAH-Actions of different modules which where created in
    /// the same computer session
    /// </summary>
    /// <seealso cref="DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces.INoahXSession" />
    public class Noah4Session : INoahXSession
    {
        private readonly Session m_session;

        public Noah4Session(Session session)
        {
            m_session = session;
        }

        /// <summary>
        /// A new Noah4Actions wrapper is built on every read.
        /// </summary>
        public INoahXActions Actions => new Noah4Actions(m_session.Actions);

        public DateTime CreateDate => m_session.CreateDate;

        public int ID => m_session.Id;

        public int Index => throw new NotSupportedException();

        public INoahXSessions Parent => throw new NotImplementedException();
    }
}
