/*
 * A source database that yields the OAE sessions of one patient, leaving out those whose create
 * date matches a session that the target database already holds.
 */
using System.Collections.Generic;

namespace DBHandlers.Interfaces
{
    public interface IMeasurementDb
    {
        string FriendlySourceName { get; }

        IEnumerable<IOaeSession> GetSessions(string patientNumber, IEnumerable<SessionInfo> sessionsToExclude);
    }
}
