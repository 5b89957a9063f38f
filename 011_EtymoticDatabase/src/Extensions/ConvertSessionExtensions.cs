/*
 * Builds import sessions from measurement rows. For each row it gathers that row's frequencies,
 * converts the row into an emission measurement, and wraps the result in test data and an
 * OaeSession. The sequence is lazy, so this work happens only as the caller enumerates it, and the
 * frequency handler must stay open until then.
 */
using System;
using System.Collections.Generic;
using DBHandlers;
using DBHandlers.AccessDbHandler;
using DBHandlers.Interfaces;
using EtymoticDatabase.Models;
using DRATELIO.Data.TestDataLib.Class;
using DRATELIO.Data.TestDataLib.Device;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Data.TestDataLib.Oae;
using DRATELIO.LoggingLib;
using DRATELIO.SybeNo.Interface;

namespace EtymoticDatabase.Extensions
{
    internal static class ConvertSessionExtensions
    {
        public static IEnumerable<IOaeSession> ToSessions(
            this AccessDbHandler<EtymoticFrequency> etymoticFrequencies,
            IEnumerable<EtymoticMeasurement> etymoticMeasurements,
            EtymoticDbMeasurements etymoticDbMeasurements
            )
        {
            if (etymoticMeasurements == null)
            {
                // No measurement data available
                yield break;
            }
            foreach (var measurementToConvert in etymoticMeasurements)
            {
                IOaeSession convertedSession;
                try
                {
                    // A new frequency reader is created per measurement and filters the frequency
                    // table by this row's OID. A null OID makes it look up frequency rows whose
                    // TestBase is 0.
                    var measurementFrequencies =
                        new EtymoticDbFrequencies(
                            etymoticFrequencies,
                            measurementToConvert.Oid ?? 0,
                            etymoticDbMeasurements.ErrorArgumentException,
                            etymoticDbMeasurements.FriendlySourceName);
                    var measurement = 
                        measurementToConvert.ToMeasurement(
                            measurementFrequencies.Frequencies,
                            etymoticDbMeasurements.GraphType);
                    convertedSession = 
                        measurement.ToSession(
                            measurementToConvert,
                            etymoticDbMeasurements.FriendlySourceName, 
                            etymoticDbMeasurements.GetName);
                }
                catch (Exception e)
                {
                    // Any exception from the steps above, including an ArgumentException from the
                    // frequency reader, is logged and counted on the shared EtymoticDbMeasurements
                    // object. Only this measurement is skipped.
                    MessageLogger.Log(LevelEnum.Error, typeof(ConvertSessionExtensions), "Conversion going wrong.", e);
                    etymoticDbMeasurements.NumberOfCorruptMeasurements++;
                    continue;
                }
                yield return convertedSession;
            }
        }

        private static IOaeSession ToSession(
            this OtoacousticEmission measurement,
            EtymoticMeasurement measurementToConvert,
            string friendlySourceName,
            Func<ITestData, string> getName)
        {
            var testDataCreator = new TestDataBuilder<IOaeMeasurements>(getName, MessageLogger.Instance);
            // The current time is taken once. It stamps the new test data, is the session's second
            // date, and also becomes the first date when the row has no TestDate.
            var createDate = DateTime.Now;
            testDataCreator.CreateNewTestData(createDate);
            testDataCreator.AddOaeItems(new[] { measurement });
            testDataCreator.AddDeviceInformation(new DeviceInformation { IsDualEarTransferSupported = false });
            // The note names the source and then, on a new line, adds the row's Notes text, which
            // is empty when that column is null.
            var session =
                new OaeSession(measurementToConvert.TestDate ?? createDate,
                    createDate,
                    $"Converted from {friendlySourceName}\n{measurementToConvert.Description}",
                    testDataCreator.TestData);
            return session;
        }
    }
}
