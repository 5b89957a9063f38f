/*
 * Settable record of a device's identity, calibration dates and standards, supported audiometry
 * features and nested version and license details.
 */
using System;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Device
{
    public class DeviceInformation
    {
        public DeviceEnum Id { get; set; }
        public string DisplayName { get; set; }
        public string SerialNumber { get; set; }
        public string ProbeNumber { get; set; }
        public string BoardNumber { get; set; }
        public string MacAddress { get; set; }
        /// <summary>
        /// Extensions.Clone gives a clone its own VersionInformation and LicenseInformation, while
        /// every other property is copied as is.
        /// </summary>
        public VersionInformation VersionInformation { get; set; }
        public string FirmwareVersion { get; set; }
        /// <summary>
        /// Nullable members such as the calibration dates and standards stay null when unset, while
        /// the plain bool flags default to false.
        /// </summary>
        public DateTime? LastCalibration { get; set; }
        public DateTime? NextCalibration { get; set; }
        public CalibrationStandard? ToneCalibrationStandard { get; set; }
        public CalibrationStandard? SpeechCalibrationStandard { get; set; }
        public bool IsAudiometryAcSupported { get; set; }
        public bool? IsAudiometryAcAndMaskingSupported { get; set; }
        public bool IsAudiometryBcAndMaskingSupported { get; set; }
        public bool IsAudiometryAidedSupported { get; set; }
        public bool IsAudiometryBinauralSupported { get; set; }
        public bool IsHighFrequencySupported { get; set; }
        public bool IsSoundFieldSpeakerCalibrated { get; set; }
        public bool IsPatientManagerActive { get; set; }
        /// <summary>
        /// This is the only flag that starts as true.
        /// </summary>
        public bool IsDualEarTransferSupported { get; set; } = true;
        public bool SupportsOtherSubMeasurementTypes { get; set; }
        public LicenseInformation LicenseInformation { get; set; }
    }
}
