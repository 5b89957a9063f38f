/*
 * Adapts a USB audiometer, reached through a MarsDevice, to the application's device and
 * patient-storage interfaces. Activate creates the MarsDevice and asks the USB detector to look
 * for the product id. UpdateConnectionStatus then reads device information and settings, and sets
 * IsConnected only when the PC connection is licensed. RequestMeasurements turns the monitor
 * patient's first session into test data using the current Settings and DeviceInformation. The
 * patient methods need IsConnected and pass converted patients to the MarsDevice. Every settings
 * change goes through the Settings setter, which updates and caches DeviceProperties before
 * raising DeviceSettingsChanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Dratelio.Platform.Mars;
using Dratelio.Platform.Mars.Class;
using Dratelio.Platform.Mars.Devices;
using Dratelio.Platform.Mars.Enum;
using Dratelio.Platform.Mars.Interfaces;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using IDevice = DRATELIO.ViewModelsLib.Interface.IDevice;

namespace DRATELIO.Hardware.DeviceManagement.Devices.MA28
{
    public class Device : IDevice, IDisposable, IDevicePatientStorage, IDevicePatientSource, IDevicePatientDestination
    {
        #region Public Fields

        /// <summary>
        /// Starts true, and UpdateDeviceInformation maps a missing flag to true, so a device that
        /// does not report the flag counts as licensed.
        /// </summary>
        public bool IsPcConnectionLicensed { get; private set; } = true;

        #endregion Public Fields

        #region Internal Constructors

        internal Device(UsbDetector usbDetector)
        {
            m_usbDetector = usbDetector;
            // DeviceProperties must be set before DeviceInformation, because
            // CreateDefaultDeviceInformation reads DeviceProperties.Name and
            // IsBcAndMaskingSupported and would hit a null reference if the order were swapped.
            DeviceProperties = Class.DeviceProperties.CreateFromCache(DeviceId);
            // DeviceInformation is still null here, so the serial number it carries over is null.
            DeviceInformation = CreateDefaultDeviceInformation();
        }

        #endregion Internal Constructors

        #region Public Events

        public event LinkStatusChangedDelegate LinkStatusChanged;
        public event TestDataReceivedDelegate TestDataReceived;
        public event TestDataClearedDelegate TestDataCleared;
        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        #endregion Public Events

        #region Public Properties

        /// <summary>
        /// The same id is passed to the MarsDevice constructor and to UsbDetector.Detect.
        /// </summary>
        public int ProductId => 4121;
        public bool HasBluetoothSupport => false;
        public DeviceInformation DeviceInformation { get; private set; }
        public IDeviceProperties DeviceProperties { get; }
        public bool IsConnected { get; private set; }
        public ConnectionType ConnectionType => ConnectionType.Usb;

        #endregion Public Properties

        #region Private Properties

        private DeviceEnum DeviceId => DeviceEnum.ASP;

        /// <summary>
        /// True from a successful Activate until Deactivate; it does not mean the link is up, which
        /// IsConnected tracks.
        /// </summary>
        private bool IsActive => m_marsDevice != null;

        private ISettings Settings
        {
            get => m_settings;
            set
            {
                // If the comparer finds the new value equal to the current one, nothing happens:
                // no property update, no cache write and no event.
                if (m_settingsComparer.Equals(value, m_settings))
                {
                    return;
                }
                m_settings = value;
                // Properties are updated before the event is raised, so subscribers see the new
                // DeviceProperties.
                UpdateDeviceProperties(m_settings);
                RaiseDeviceSettingsChanged();
            }
        }

        #endregion Private Properties

        public string Name => DeviceInformation.DisplayName;
        public int MaxCapacity => 500;
        public bool SupportsId => true;

        #region Public Methods

        /// <summary>
        /// Every field is reset to its default except SerialNumber, which is copied from the
        /// previous DeviceInformation so that rebuilding keeps it.
        /// </summary>
        private DeviceInformation CreateDefaultDeviceInformation() => new DeviceInformation
        {
            Id = DeviceId,
            IsAudiometryAcSupported = true,
            IsAudiometryBcAndMaskingSupported = DeviceProperties.IsBcAndMaskingSupported,
            DisplayName = DeviceProperties.Name,
            SerialNumber = DeviceInformation?.SerialNumber
        };

        /// <summary>
        /// Rebuilds from defaults and then overlays the values the device reports; the device's
        /// numeric SerialNumber goes into BoardNumber as text.
        /// </summary>
        private void UpdateDeviceInformation(DeviceInformations marsDeviceInformations)
        {
            DeviceInformation = CreateDefaultDeviceInformation();
            DeviceInformation.FirmwareVersion = marsDeviceInformations.FirmwareVersion;
            DeviceInformation.BoardNumber = marsDeviceInformations.SerialNumber.ToString();
            DeviceInformation.LastCalibration = marsDeviceInformations.LastCalibrationDate;
            DeviceInformation.IsPatientManagerActive = marsDeviceInformations.IsPatientManagerActive;
            IsPcConnectionLicensed = marsDeviceInformations.IsPcConnectionLicensed ?? true;
        }

        public async void RequestMeasurements()
        {
            // When settings transfer is unsupported, the next disconnect is handled as a restart,
            // and UpdateConnectionStatus delays its disconnect event by five seconds.
            m_restarting = DeviceProperties.IsSettingsTransferSupported == false;

            IEnumerable<Patient> patients;
            try
            {
                patients = await m_marsDevice.DownloadPatients(DownloadMode.MonitorPatient);
            }
            catch (Exception ex)
            {
                // The method is async void, so failures are only logged here and never reach the
                // caller.
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    $"Failed to request measurements from device {DeviceInformation.DisplayName}!",
                    ex);
                return;
            }

            // The first session of the first monitor patient is taken as the latest measurement;
            // with no monitor patient or no session, no event is raised.
            var monitorPatient = patients.FirstOrDefault(p => p.IsMonitor);
            ISession lastMeasurement = monitorPatient?.Sessions.FirstOrDefault();

            if (lastMeasurement == null)
            {
                return;
            }

            DeviceInformation.FirmwareVersion = lastMeasurement.FirmwareVersion;

            // The session's firmware version always replaces the stored one, but the calibration
            // date is replaced only when the session has one.
            if (lastMeasurement.LastCalibrationDate != null)
            {
                DeviceInformation.LastCalibration = lastMeasurement.LastCalibrationDate.Value;
            }

            try
            {
                // A null result becomes default Ma28Settings; through UpdateDeviceProperties this
                // sets IsSettingsTransferSupported to false, because the comparer finds it equal
                // to new Ma28Settings().
                Settings = await m_marsDevice.GetDeviceSettings() ?? new Ma28Settings();
            }
            catch (Exception ex)
            {
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    $"Failed to get settings from device {DeviceInformation.DisplayName}!",
                    ex);
                return;
            }

            var audiometryData = DataConverter.Convert(lastMeasurement, Settings, DeviceInformation);

            // Converted data without thresholds is dropped silently.
            if (audiometryData.Get<IAudiometryMeasurements>().HasThresholds)
            {
                TestDataReceived?.Invoke(audiometryData);
            }
        }

        public void RequestDeactivation()
        {
            // nothing to do
        }

        public void Activate()
        {
            try
            {
                // A MarsDevice is only created when none exists, so repeated calls reuse it; if
                // construction throws, the field stays null and the error is logged.
                if (m_marsDevice == null)
                {
                    m_marsDevice = new MarsDevice(ProductId);
                    m_usbDetector?.Detect(ProductId);
                }
            }
            catch (Exception ex)
            {
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    $"Failed to activate device {DeviceInformation.DisplayName}!",
                    ex);
            }
        }

        public void Deactivate()
        {
            // Dispose also ends up here; a second call only resets IsConnected, because the field
            // is already null.
            m_marsDevice?.Dispose();
            m_marsDevice = null;
            IsConnected = false;
        }

        /// <summary>
        /// Reports local state only, with no round trip to the device.
        /// </summary>
        public Task<bool> CheckForResponse() => Task.FromResult(IsActive && IsConnected);

        public void ResetAllMeasurements()
        {
            // nothing to do
        }

        public Task<bool> AddDevicePatientsAsync(
            IEnumerable<IDevicePatient> devicePatients,
            IProgress<double?> progress = null)
        {
            // The same guard is used by all four patient operations: not connected or a null list
            // gives false, and an empty list gives true without contacting the device.
            if (!IsConnected || devicePatients == null)
            {
                return Task.FromResult(false);
            }

            return
                devicePatients.Any()
                ? m_marsDevice.AddPatients(devicePatients.ToMarsPatients(), progress)
                : Task.FromResult(true);
        }

        public Task<bool> RemoveDevicePatientsAsync(
            IEnumerable<IDevicePatient> devicePatients,
            IProgress<double?> progress = null)
        {
            if (!IsConnected || devicePatients == null)
            {
                return Task.FromResult(false);
            }
            return
                devicePatients.Any()
                ? m_marsDevice.RemovePatients(devicePatients.ToMarsPatients(), progress)
                : Task.FromResult(true);
        }

        public Task<bool> ReorderDevicePatientsAsync(
            IEnumerable<IDevicePatient> devicePatients,
            IProgress<double?> progress = null)
        {
            if (!IsConnected || devicePatients == null)
            {
                return Task.FromResult(false);
            }
            return
                devicePatients.Any()
                ? m_marsDevice.ReorderPatients(devicePatients.ToMarsPatients(), progress)
                : Task.FromResult(true);
        }

        public Task<bool> RemoveAllPatientSessionsAsync(
            IEnumerable<IDevicePatient> devicePatients,
            IProgress<double?> progress = null)
        {
            if (!IsConnected || devicePatients == null)
            {
                return Task.FromResult(false);
            }

            return
                devicePatients.Any()
                ? m_marsDevice.DeleteAllPatientSessions(devicePatients.ToMarsPatients(), progress)
                : Task.FromResult(true);
        }

        public async Task<bool> PutDevicePatientsAsync(
            IEnumerable<IDevicePatient> devicePatients,
            IProgress<double?> progress = null)
        {
            // The device must hold no patients, or InvalidOperationException is thrown; without a
            // connection, false is returned before the device is asked.
            if (!IsConnected)
            {
                return false;
            }
            IEnumerable<Patient> alreadyStoredPatients = await m_marsDevice.DownloadPatients(DownloadMode.PatientsOnly);
            if (alreadyStoredPatients.Any())
            {
                throw new InvalidOperationException("patient list must be empty");
            }

            return await AddDevicePatientsAsync(devicePatients, progress);
        }

        public async Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(
            bool includeMeasurements,
            IProgress<double?> progress = null)
        {
            // A disconnected device yields an empty list, not false or an exception.
            if (!IsConnected)
            {
                return Enumerable.Empty<IDevicePatient>();
            }

            var patientList = new List<DevicePatient>();
            var downloadMode = includeMeasurements
                ? DownloadMode.PatientsWithSessions
                : DownloadMode.PatientsOnly;

            // Settings are refreshed before the download so the conversions below use the device's
            // current settings; this can raise DeviceSettingsChanged.
            Settings = await m_marsDevice.GetDeviceSettings() ?? new Ma28Settings();

            foreach (Patient patient in await m_marsDevice.DownloadPatients(downloadMode, progress))
            {
                var devicePatient = new DevicePatient(
                    patient.FirstName,
                    patient.LastName,
                    patient.BirthDate,
                    patient.UniqueId,
                    patient.Id);

                if (includeMeasurements)
                {
                    // Conversion runs on the thread pool, but each call is awaited before the next
                    // patient, so the list keeps the device's order.
                    await Task.Run(() =>
                    {
                        devicePatient.TestDataList =
                            DataConverter.Convert(patient.Sessions, Settings, DeviceInformation)
                                .ToList();
                    });
                }

                patientList.Add(devicePatient);
            }

            return patientList;
        }

        public async void UpdateConnectionStatus(bool connecting, string serialNumber)
        {
            // When inactive, no state changes and the notification is passed straight to
            // LinkStatusChanged.
            if (IsActive)
            {
                if (connecting)
                {
                    try
                    {
                        UpdateDeviceInformation(await m_marsDevice.GetDeviceInformations());
                        Settings = await m_marsDevice.GetDeviceSettings() ?? new Ma28Settings();
                        // An unlicensed device stays disconnected, yet LinkStatusChanged is still
                        // raised with connecting set to true.
                        IsConnected = IsPcConnectionLicensed;
                    }
                    catch (DeviceNotFoundException deviceNotFoundException)
                    {
                        await DialogHandler.PromptUserAndLogErrorAsync(
                            this,
                            ErrorEnum.WrongDataFormat,
                            deviceNotFoundException,
                            deviceNotFoundException.Message);
                        IsConnected = false;
                    }
                    catch (System.IO.FileNotFoundException ex)
                    {
                        await DialogHandler.PromptUserAndLogErrorAsync(
                            this,
                            ErrorEnum.WrongDataFormat,
                            ex,
                            ex.Message);
                        IsConnected = false;
                    }
                }
                else
                {
                    IsConnected = false;

                    // The flag is cleared before the five-second wait, so only one disconnect per
                    // RequestMeasurements is delayed; if a connect sets IsConnected during the
                    // wait, the disconnect event is suppressed.
                    if (m_restarting)
                    {
                        m_restarting = false;
                        await Task.Delay(5000);

                        if (IsConnected) return;
                    }
                }
            }

            LinkStatusChanged?.Invoke(connecting, serialNumber);
        }

        public void Dispose() => Deactivate();

        #endregion Public Methods

        #region Private Methods

		/// <summary>
		/// Updates the device properties based on the input parameter
		/// <param name="settings"> Device settings received from the device</param>
		/// </summary>
        private void UpdateDeviceProperties(ISettings settings)
        {
            // With null settings, the ?. operators leave these three properties null and the cache
            // is cleared; BC and masking support is always set to true.
            DeviceProperties.AudiogramSymbolSet = settings?.SymbolSet.ToAudiogramSymbolSet();
            DeviceProperties.DisplayType = settings?.DisplayMode.ToDisplayType();
            DeviceProperties.EarSideIsInterchanged = settings?.IsEarSideInterchanged;
            // For example, settings equal to new Ma28Settings() give false here, while any setting
            // that differs gives true.
            DeviceProperties.IsSettingsTransferSupported = !m_settingsComparer.Equals(new Ma28Settings(), settings);
            DeviceProperties.IsBcAndMaskingSupported = true;
            if (settings != null)
            {
                (DeviceProperties as Class.DeviceProperties)?.Cache();
            }
            else
            {
                (DeviceProperties as Class.DeviceProperties)?.ClearCache();
            }
        }

        private void RaiseDeviceSettingsChanged()
        {
            DeviceSettingsChanged?.Invoke();
        }

        #endregion Private Methods

        #region Private Fields

        private MarsDevice m_marsDevice;
        private ISettings m_settings;
        /// <summary>
        /// Set by RequestMeasurements and cleared by the next disconnect handled in
        /// UpdateConnectionStatus.
        /// </summary>
        private bool m_restarting;

        private readonly UsbDetector m_usbDetector;
        /// <summary>
        /// Used both to detect real settings changes in the Settings setter and to recognise
        /// default settings in UpdateDeviceProperties.
        /// </summary>
        private readonly SettingsComparer m_settingsComparer = new SettingsComparer();

        #endregion Private Fields
    }
}
