/*
 * Reads one patient's measurement rows from the Access file, converts each row together with its
 * frequency rows into a session, and removes sessions that were already imported. The constructor
 * only validates and stores settings. Each GetNotStoredSessions call opens its own measurement and
 * frequency handlers and disposes them before returning, so its results are fully materialised
 * first. The internal properties are read back by the session conversion code, which also
 * increments NumberOfCorruptMeasurements.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBHandlers;
using DBHandlers.AccessDbHandler;
using DBHandlers.Interfaces;
using EtymoticDatabase.Extensions;
using EtymoticDatabase.Models;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.LoggingLib;
using DRATELIO.SybeNo.Class;
using MessageLogger = DRATELIO.LoggingLib.MessageLogger;

namespace EtymoticDatabase
{
    /// <summary>
    /// Extract the Otoacustic Emissions applying the Etymotics format.
    /// </summary>
    internal class EtymoticDbMeasurements
    {
        private readonly string m_dbFilePath;

        public EtymoticDbMeasurements(
            string dbFilePath,
            string errorMessageArgumentException,
            string friendlySourceName,
            Func<ITestData, string> getName,
            InstrumentGraphType graphType)
        {
            ErrorArgumentException = string.IsNullOrEmpty(errorMessageArgumentException)
                ? "Argument Exception"
                : errorMessageArgumentException;
            if (string.IsNullOrEmpty(dbFilePath)
                || string.IsNullOrEmpty(friendlySourceName)
                || getName == null)
            {
                MessageLogger.Log(LevelEnum.Error, this, ErrorArgumentException);
                throw new ArgumentException(ErrorArgumentException);
            }

            GetName = getName;
            FriendlySourceName = friendlySourceName;
            GraphType = graphType;
            m_dbFilePath = dbFilePath;
        }

        internal string FriendlySourceName { get; }
        internal string ErrorArgumentException { get; }
        internal Func<ITestData, string> GetName { get; }
        internal InstrumentGraphType GraphType { get; }

        public int NumberOfCorruptMeasurements { get; internal set; }

        /// <summary>
        /// A null or empty patient ID is logged and throws. The ID is compared as a string with the
        /// measurement's Patient column, so callers pass either a patient number or an OID
        /// converted to text.
        /// </summary>
        public IList<IOaeSession> GetNotStoredSessions(string patientId, IEnumerable<SessionInfo> sessionsToExclude)
        {
            if(string.IsNullOrEmpty(patientId))
            {
                MessageLogger.Log(LevelEnum.Error, this, ErrorArgumentException);
                throw new ArgumentException(ErrorArgumentException);
            }
            using (var erMeasurementsHandler = new AccessDbHandler<EtymoticMeasurement>(m_dbFilePath, FriendlySourceName))
            using (var etymoticFrequencies = new AccessDbHandler<EtymoticFrequency>(m_dbFilePath, FriendlySourceName))
            {
                // ToList forces the whole conversion, including every frequency lookup, to run
                // while both handlers are still open inside the using blocks.
                var convertedOaeResults = 
                    etymoticFrequencies
                        .ToSessions(
                            erMeasurementsHandler
                                .TableContent
                                .Where(measurement => patientId == measurement.PatientOid),
                            this).ToList();
                return FilterNotStoredSessions(sessionsToExclude, convertedOaeResults);
            }
        }

        /// <summary>
        /// Keeps a session only when its CreateDate differs from the CreateDateTime of every
        /// excluded entry. All returns true on an empty sequence, so when nothing is excluded every
        /// converted session is returned.
        /// </summary>
        private IList<IOaeSession> FilterNotStoredSessions(IEnumerable<SessionInfo> sessionsToExclude, IEnumerable<IOaeSession> sessions)
        {
            return
                sessions.Where(session =>
                        sessionsToExclude.All(sessionToExclude =>
                            sessionToExclude.CreateDateTime != session.CreateDate)).ToList();
        }
    }
}
