/*
 * An EroScan database file with its own patients (table Patients) as both the patient source and
 * the measurement source of the OAE conversion. Each patient is created with its PatientNumber as
 * the identifier, and the measurements are looked up by that number. A patient row that fails to
 * convert is logged, counted and skipped.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBHandlers;
using DBHandlers.AccessDbHandler;
using DBHandlers.Interfaces;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.LoggingLib;
using EroscanDatabase.Extensions;
using EroscanDatabase.Models;
using SELDAVEX.Common.DatabaseInterface;

namespace EroscanDatabase
{
    public class EroscanDb : IPatientDb, IMeasurementDb
    {
        private readonly string m_dbFilePath;
        private readonly IPatientCreator m_patientCreator;
        private readonly EroscanMeasurementDb m_measurementDb;

        public EroscanDb(
            string dbFilePath,
            string errorMessageArgumentException,
            Func<ITestData, string> getName,
            IPatientCreator patientCreator,
            InstrumentGraphType graphType)
        {
            m_measurementDb = new EroscanMeasurementDb(dbFilePath, errorMessageArgumentException, getName, graphType);
            if (patientCreator == null)
            {
                var message = string.IsNullOrEmpty(errorMessageArgumentException)
                    ? "Argument Exception"
                    : errorMessageArgumentException;
                MessageLogger.Log(LevelEnum.Error, this, message);
                throw new ArgumentException(message);
            }

            m_dbFilePath = dbFilePath;
            m_patientCreator = patientCreator;
        }

        public string FriendlySourceName => m_measurementDb.FriendlySourceName;

        public int NumberOfCorruptPatients { get; private set; }

        /// <summary>
        /// Reads every patient at once, so NumberOfCorruptPatients is final when it returns.
        /// </summary>
        public IEnumerable<IPatient> GetPatients()
        {
            var patients = new List<IPatient>();
            NumberOfCorruptPatients = 0;
            using (var handler = new AccessDbHandler<EroscanPatient>(m_dbFilePath, FriendlySourceName))
            {
                foreach (var record in handler.TableContent.ToList())
                {
                    try
                    {
                        var patient = m_patientCreator.Create(record.PatientNumber);
                        record.CopyTo(patient, FriendlySourceName);
                        patients.Add(patient);
                    }
                    catch (Exception e)
                    {
                        MessageLogger.Log(LevelEnum.Error, GetType(), "Conversion going wrong.", e);
                        NumberOfCorruptPatients++;
                    }
                }
            }

            return patients;
        }

        public IEnumerable<IOaeSession> GetSessions(string patientNumber, IEnumerable<SessionInfo> sessionsToExclude)
        {
            return m_measurementDb.GetSessions(patientNumber, sessionsToExclude);
        }
    }
}
