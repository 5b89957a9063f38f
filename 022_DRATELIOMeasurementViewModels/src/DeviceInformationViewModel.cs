/*
 * Wraps a DeviceInformation record for display: serial numbers, firmware, calibration date, device
 * name and capability flags. A null model is tolerated throughout, giving null, false or the zero
 * DeviceEnum. SupportsAutoZoom combines the device type with the parsed firmware version.
 * TrackedProperties yields name/value pairs that DeviceViewModel joins with the settings pairs.
 */
using System;
using System.ComponentModel;
using DRATELIO.Common.TestData.Device;
using System.Collections.Generic;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.MeasurementViewModels
{
    public class DeviceInformationViewModel
    {
        public DeviceInformationViewModel(DeviceInformation deviceInformation)
        {
            Model = deviceInformation;
        }
        /// <summary>
        /// May be null, for example when DeviceViewModel passes testData?.DeviceInformation, which
        /// is why every accessor below uses ?.
        /// </summary>
        private DeviceInformation Model { get; }

        #region Device

        #region View Model

        public string? SerialNumber => Model?.SerialNumber;

        /// <summary>
        /// With no model this is the enum value 0, not a named device.
        /// </summary>
        public DeviceEnum DeviceType => Model?.Id ?? 0;

        public string LocalizedSerialNumberLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_AUDIOMETERSETTINGS__COL_SERIENUMMER);

        public string? MacAddress => Model?.MacAddress;

        /// <summary>
        /// An explicit FirmwareVersion takes precedence. Otherwise the marketing version from
        /// VersionInformation is used, and the result is null if both are missing.
        /// </summary>
        public string? FirmwareVersion => Model?.FirmwareVersion ?? Model?.VersionInformation?.MarketingVersion;

        public DateTime? LastCalibration => Model?.LastCalibration;

        /// <summary>
        /// Formatted with the current culture's short date pattern, and null when no calibration
        /// date is known.
        /// </summary>
        public string? LocalizedLastCalibration => LastCalibration?.ToShortDateString();

        public string LocalizedCalibrationDateLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_AUDIO_SETTINGS__CAL_DATE);

        public bool HasCalibrationDate => LastCalibration != null;

        public string ProbeSerialNumber          => Model?.ProbeNumber;

        public string LocalizedProbeSerialNumberLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_AUDIOMETERSETTINGS__COL_OTOPRESSOR);

        /// <summary>
        /// True only for device types whose SuppliesUniqueProbeSerialNumber returns true and only
        /// when a non-empty probe number is present.
        /// </summary>
        public bool ShowProbeSerialNumber => DeviceType.SuppliesUniqueProbeSerialNumber() && !string.IsNullOrEmpty(ProbeSerialNumber);

        public string? DeviceName => Model?.DisplayName;

        public string LocalizedDeviceNameLabel => LanguageReader.Instance.GetString(StringIDEnum.STRID_AUDIO_SETTINGS__MODEL);

        public string LocalizedNoDeviceConnected => LanguageReader.Instance.GetString(StringIDEnum.STRID_AUDIO_DEVICEPROPERTIES__NO_DEVICE_CONNECTED);
        #endregion View Model

        #endregion Device

        #region Device Capabilities

        #region View Model

        /// <summary>
        /// Every capability flag reads false when no model is attached.
        /// </summary>
        public bool IsAudiometryAcSupported                 => Model?.IsAudiometryAcSupported ?? false;
        public bool IsAudiometryAidedSupported              => Model?.IsAudiometryAidedSupported ?? false;
        public bool IsAudiometryBinauralSupported           => Model?.IsAudiometryBinauralSupported ?? false;
        public bool IsAudiometryBcAndMaskingSupported       => Model?.IsAudiometryBcAndMaskingSupported ?? false;
        public bool IsSoundFieldSpeakerCalibrated           => Model?.IsSoundFieldSpeakerCalibrated ?? false;
        public bool IsPatientManagerActive                  => Model?.IsPatientManagerActive ?? false;
        public bool SupportsOtherSubMeasurementTypes        => Model?.SupportsOtherSubMeasurementTypes ?? false;

        public bool SupportsAutoZoom
        {
            get
            {
                // Missing or unparseable firmware means no zoom. Version.TryParse needs at least
                // major.minor, so "12" and "" both return false here, before the device type is
                // looked at.
                if (!Version.TryParse(FirmwareVersion, out var version))
                    return false;

                switch (DeviceType)
                {
                    // Actively tested zoom support
                    case DeviceEnum.DiagnosticTabletHD11:
                        // Only the minor component is compared and the major is ignored: "1.10"
                        // gives true, "1.9" gives false, and "2.5" also gives false.
                        return version.Minor > 9;
                    case DeviceEnum.DiagnosticTabletHD11Plus:
                        // Needs minor 22 or more, e.g. "3.22" is true and "4.21" is false.
                        return version.Minor > 21;

                    // Actively tested NO zoom support
                    case DeviceEnum.MA52:
                    case DeviceEnum.MA53:
                    case DeviceEnum.P4000:
                    case DeviceEnum.MA25:
                    case DeviceEnum.MA27:
                    case DeviceEnum.MA42:
                    case DeviceEnum.MA41:
                    case DeviceEnum.MA26:
                    case DeviceEnum.HearosScrinning:
                    case DeviceEnum.HearZap:
                    case DeviceEnum.VirtualDevice:
                        // These types report no zoom whatever their firmware.
                        return false;

                    case DeviceEnum.Unknown:
                    // Untested
                    case DeviceEnum.MAxMachineColl:
                    case DeviceEnum.MA40:
                        // Reached only when the firmware parses. Unknown and the untested types
                        // throw here, and any enum value not listed throws
                        // ArgumentOutOfRangeException below, so reading this property can throw.
                        throw new InvalidEnumArgumentException();

                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }
        #endregion View Model

        #endregion Device Capabilities

        public IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                // DeviceName is passed through even when null, while a null, empty or whitespace
                // firmware is reported as "unknown".
                yield return new Tuple<string, string>("DeviceName", DeviceName);

                if (string.IsNullOrWhiteSpace(FirmwareVersion))
                    yield return new Tuple<string, string>("FirmwareVersion", "unknown");
                else
                    yield return new Tuple<string, string>("FirmwareVersion", FirmwareVersion);
            }
        }
    }
}
