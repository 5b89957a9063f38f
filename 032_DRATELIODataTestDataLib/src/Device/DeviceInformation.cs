/*
 * Describes the connected device: its identity, serial, probe and board numbers, versions, last
 * calibration and feature flags.
 */
using System;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Device
{
    public class DeviceInformation
    {
        public DeviceEnum Id { get; set; }
        public string DisplayName { get; set; }
        public string SerialNumber { get; set; }
        public string ProbeNumber { get; set; }
        public string BoardNumber { get; set; }
        public string MacAddress { get; set; }
        public VersionInformation VersionInformation { get; set; }
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// Null means no calibration date is stored.
        /// </summary>
        public DateTime? LastCalibration { get; set; }
        /// <summary>
        /// Starts as true, while the other feature flags start as false.
        /// </summary>
        public bool IsDualEarTransferSupported { get; set; } = true;
        public bool IsAudiometryAcSupported { get; set; }
        public bool IsAudiometryBcAndMaskingSupported { get; set; }
        public bool IsPatientManagerActive { get; set; }
    }
}
