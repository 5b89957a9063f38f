/*
 * Describes a session that the target database already holds, so that a source reader can leave
 * out the source session with the same create date. A missing session throws with the given text.
 */
using System;
using SELDAVEX.Common.DatabaseInterface;

namespace DBHandlers
{
    public class SessionInfo
    {
        public SessionInfo(ISession session, string errorText)
        {
            if (session == null)
            {
                throw new ArgumentException(errorText);
            }

            CreateDateTime = session.CreateDate;
        }

        public DateTime CreateDateTime { get; }
    }
}
