/*
 * Reads the OAE measurements of an EroScan database (tables Measurements and Frequencies). It is
 * the measurement source both for an EroScan database of its own and for the EroScan file that lies
 * in a DRATELIO database directory, whose patients come from the DRATELIO tables. GetSessions turns
 * each measurement of the patient into one session; a measurement that fails to convert is logged,
 * counted and skipped, and sessions whose create date the target already holds are left out.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DBHandlers;
using DBHandlers.AccessDbHandler;
using DBHandlers.Interfaces;
using DRATELIO.Data.TestDataLib.Class;
using DRATELIO.Data.TestDataLib.Device;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.LoggingLib;
using EroscanDatabase.Extensions;
using EroscanDatabase.Models;

namespace EroscanDatabase
{
    public class EroscanMeasurementDb : IMeasurementDb
    {
        private readonly string m_dbFilePath;
        private readonly Func<ITestData, string> m_getName;
        private readonly InstrumentGraphType m_graphType;

        public EroscanMeasurementDb(
            string dbFilePath,
            string errorMessageArgumentException,
            Func<ITestData, string> getName,
            InstrumentGraphType graphType)
        {
            if (string.IsNullOrEmpty(dbFilePath) || getName == null)
            {
                var message = string.IsNullOrEmpty(errorMessageArgumentException)
                    ? "Argument Exception"
                    : errorMessageArgumentException;
                MessageLogger.Log(LevelEnum.Error, this, message);
                throw new ArgumentException(message);
            }

            m_dbFilePath = dbFilePath;
            m_getName = getName;
            m_graphType = graphType;
        }

        public string FriendlySourceName => "EroScan DB";

        public int NumberOfCorruptMeasurements { get; private set; }

        public IEnumerable<IOaeSession> GetSessions(string patientNumber, IEnumerable<SessionInfo> sessionsToExclude)
        {
            var excludedDates = sessionsToExclude.Select(session => session.CreateDateTime).ToList();
            var sessions = new List<IOaeSession>();
            using (var measurements = new AccessDbHandler<EroscanMeasurement>(m_dbFilePath, FriendlySourceName))
            using (var frequencies = new AccessDbHandler<EroscanFrequency>(m_dbFilePath, FriendlySourceName))
            {
                foreach (var measurement in measurements.TableContent.Where(m => m.PatientNumber == patientNumber).ToList())
                {
                    try
                    {
                        var session = ToSession(measurement, frequencies.TableContent.Where(f => f.MeasurementId == measurement.Id).ToList());
                        if (!excludedDates.Contains(session.CreateDate))
                        {
                            sessions.Add(session);
                        }
                    }
                    catch (Exception e)
                    {
                        MessageLogger.Log(LevelEnum.Error, GetType(), "Conversion going wrong.", e);
                        NumberOfCorruptMeasurements++;
                    }
                }
            }

            return sessions;
        }

        private IOaeSession ToSession(EroscanMeasurement measurement, IEnumerable<EroscanFrequency> frequencies)
        {
            var createDate = DateTime.Now;
            var testDataCreator = new TestDataBuilder<IOaeMeasurements>(m_getName, MessageLogger.Instance);
            testDataCreator.CreateNewTestData(createDate);
            testDataCreator.AddOaeItems(new[] { measurement.ToMeasurement(frequencies, m_graphType) });
            testDataCreator.AddDeviceInformation(new DeviceInformation { IsDualEarTransferSupported = false });
            return new OaeSession(
                measurement.TestDate ?? createDate,
                createDate,
                $"Converted from {FriendlySourceName}\n{measurement.Notes}",
                testDataCreator.TestData);
        }
    }
}
