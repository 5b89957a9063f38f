/*
 * Turns the instrument's downloaded data into OAE test data. Convert(data) makes one record of all
 * results the instrument handed over (its last ears), dated with the newest test; Convert(data,
 * patientId) makes one record per result of that patient, dated with the test. Every record carries
 * the instrument's identity, with the serial number's "ME" prefix removed and the probe's serial.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Devices.ER36.Data;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Hardware.DeviceManagement.Devices.EroScan
{
    internal static class DataConverter
    {
        /// <summary>
        /// Null without results.
        /// </summary>
        internal static ITestData Convert(ER36Data eroScanData)
        {
            var results = eroScanData.TestResults;
            if (results == null || !results.Any())
            {
                return null;
            }

            return Convert(eroScanData, results);
        }

        internal static IEnumerable<ITestData> Convert(ER36Data eroScanData, int patientId) =>
            eroScanData.TestResults
                .Where(result => result.PatientId == patientId)
                .Select(result => Convert(eroScanData, new[] { result }));

        private static ITestData Convert(ER36Data eroScanData, IEnumerable<TestResult> results)
        {
            var builder = new TestDataBuilder<IOaeMeasurements>(testData => testData.GetName(), MessageLogger.Instance);
            builder.CreateNewTestData(results.Max(result => result.TestDate));
            builder.AddDeviceInformation(CreateDeviceInformation(eroScanData));
            builder.AddOaeItems(results.Select(result => result.ToOaeMeasurement(eroScanData.InstrumentGraphType)).ToArray());
            return builder.GetTestData();
        }

        private static DeviceInformation CreateDeviceInformation(ER36Data eroScanData) => new DeviceInformation
        {
            Id = DeviceEnum.ER36,
            DisplayName = DeviceEnum.ER36.DisplayName(),
            SerialNumber = eroScanData.SerialNumber?.RemovePrefix(),
            ProbeNumber = eroScanData.ProbeSerialNumber,
            FirmwareVersion = eroScanData.FirmwareVersion,
            LastCalibration = eroScanData.LastCalibrationDate,
            IsAudiometryAcSupported = false,
        };

        /// <summary>
        /// The name the instrument announces over Bluetooth, by which it is paired.
        /// </summary>
        internal static string GetBluetoothName(this Device device) => device.DeviceInformation.DisplayName;
    }
}
