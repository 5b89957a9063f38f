/*
 * Exposes the source Access database as both a patient source and a measurement source for the
 * import. The constructor validates its dependencies and binds the patient table once. GetPatients
 * streams converted patients from that table, while GetSessions creates an EtymoticDbMeasurements
 * on each call to convert a patient's tests and drop sessions that were already imported.
 * Conversion failures are logged and counted instead of thrown, so one bad record does not stop
 * the rest.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using SELDAVEX.Common.DatabaseInterface;
using EtymoticDatabase.Extensions;
using DBHandlers;
using EtymoticDatabase.Models;
using LinqToDB;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.LoggingLib;
using DBHandlers.AccessDbHandler;
using DBHandlers.Interfaces;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.SybeNo.Class;
using MessageLogger = DRATELIO.LoggingLib.MessageLogger;

namespace EtymoticDatabase
{
    public class EtymoticDb : IPatientDb, IMeasurementDb
    {
        private readonly ITable<EtymoticPatient> m_etymoticPatients;
        private readonly string m_dbFilePath;
        private readonly string m_errorMessageArgumentException;
        private readonly Func<ITestData, string> m_getName;
        private readonly IPatientCreator m_patientCreator;
        private readonly InstrumentGraphType m_graphType;

        public EtymoticDb(
            string dbFilePath, 
            IDialogService dialogService, 
            string errorMessageArgumentException,
            Func<ITestData, string> getName,
            IPatientCreator patientCreator,
            InstrumentGraphType graphType)
        {
            // Falls back to a generic text so that the log entry and the exception always carry a
            // message. The field keeps the caller's own value, because the measurement reader
            // applies the same fallback itself.
            var errorMessageArgumentException1 = string.IsNullOrEmpty(errorMessageArgumentException)
                ? "Argument Exception"
                : errorMessageArgumentException;
            if (string.IsNullOrEmpty(dbFilePath)
                || dialogService == null
                || getName == null
                || patientCreator == null)
            {
                MessageLogger.Log(LevelEnum.Error, this, errorMessageArgumentException1);
                throw new ArgumentException(errorMessageArgumentException1);
            }

            m_getName = getName;
            m_patientCreator = patientCreator;
            m_dbFilePath = dbFilePath;
            // The table is kept for the object's lifetime. GetPatients and the patient lookup in
            // GetSessions both query it each time they enumerate it.
            var etymoticHandler = new AccessDbHandler<EtymoticPatient>(dbFilePath, "EroScan Database");
            m_etymoticPatients = etymoticHandler.TableContent;
            m_errorMessageArgumentException = errorMessageArgumentException;
            m_graphType = graphType;
        }

        public string FriendlySourceName => "ERO-SCAN DB";

        /// <summary>
        /// Grows only while GetPatients is being enumerated, so it is meaningful only after that
        /// enumeration has finished.
        /// </summary>
        public int NumberOfCorruptPatients { get; set; }

        public IEnumerable<IOaeSession> GetSessions(string patientNumber, IEnumerable<SessionInfo> sessionsToExclude)
        {
            var sessions = sessionsToExclude.ToList();
            var etymoticDbMeasurements = new EtymoticDbMeasurements(m_dbFilePath, m_errorMessageArgumentException, FriendlySourceName, m_getName, m_graphType);
            // The first pass matches the measurements' Patient column against the patient number
            // itself. GetNotStoredSessions throws if that number is null or empty.
            var notStoredSessions = etymoticDbMeasurements.GetNotStoredSessions(patientNumber, sessions);
            if (notStoredSessions != null 
                && !notStoredSessions.IsNullOrEmpty()
                && notStoredSessions.Any())
            {
                return notStoredSessions;
            }

            // This is also reached when every first-pass session was already imported. The second
            // pass tries the same patient's OID as text, so OID 7 is matched as "7". If no patient
            // has this PatientID, the first-pass result is returned.
            var etymoticPatient = m_etymoticPatients.FirstOrDefault(p => null != p.PatientId && patientNumber == p.PatientId);
            if (etymoticPatient != null)
            {
                notStoredSessions = etymoticDbMeasurements.GetNotStoredSessions(etymoticPatient.Oid.ToString(), sessions);
            }
            return notStoredSessions;
        }

        public IEnumerable<IPatient> GetPatients()
        {
            if (m_etymoticPatients == null)
            {
                // No patients available
                yield break;
            }

            foreach (var erRecord in m_etymoticPatients)
            {
                IPatient patient;
                try
                {
                    // A non-empty PatientID becomes the identifier. Otherwise the OID text is
                    // used, so OID 42 without a PatientID becomes "42".
                    patient = m_patientCreator.Create(
                        !string.IsNullOrEmpty(erRecord.PatientId) ? erRecord.PatientId : erRecord.Oid.ToString(),  // ID
                        string.Empty);
                    erRecord.CopyTo(patient, FriendlySourceName);
                }
                catch (Exception e)
                {
                    // A failing record is logged, counted and skipped, so only fully copied
                    // patients are yielded.
                    MessageLogger.Log(LevelEnum.Error, GetType(), "Conversion going wrong.", e);
                    NumberOfCorruptPatients++;
                    continue;
                }

                yield return patient;
            }
        }
    }
}
