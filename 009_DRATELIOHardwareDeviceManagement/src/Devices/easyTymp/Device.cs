/*
 * Presents the tympanometer to the device manager. It sends no single measurements; its stored
 * patients are downloaded through GetDevicePatientsAsync, each with one impedance record per combined
 * session, converted with the device's display settings (reversed reflexes, pass/fail, uncompensated
 * tympanograms). Activate creates the connector and asks the USB detector for the product id; a plug
 * notice while active opens the device by serial number.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.Hardware.easyTympConnector;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Devices.easyTymp
{
    /// <summary>
    /// Implements both the device and patient-source interfaces. RequestDeactivation,
    /// RequestMeasurements and ResetAllMeasurements do nothing, so test data reaches the
    /// application only through the patient download.
    /// </summary>
    internal class Device : IDevice, IDevicePatientSource
    {
        /// <summary>
        /// Non-null exactly while the device is active (see IsActive). Activate creates it, and
        /// Deactivate disposes it and sets it back to null.
        /// </summary>
        private Connector m_connector;
        private readonly UsbDetector m_usbDetector;

        internal Device(UsbDetector usbDetector)
        {
            m_usbDetector = usbDetector;
            // CreateDefaultDeviceInformation reads DeviceProperties.Name and
            // IsBcAndMaskingSupported, so the properties must be loaded before this line runs.
            DeviceProperties = Class.DeviceProperties.CreateFromCache(DeviceId);
            DeviceInformation = CreateDefaultDeviceInformation();
        }

        public event LinkStatusChangedDelegate LinkStatusChanged;
        public event TestDataReceivedDelegate TestDataReceived;
        public event TestDataClearedDelegate TestDataCleared;
        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        public int ProductId => 0x1018;
        public bool IsPcConnectionLicensed => true;
        public bool HasBluetoothSupport => false;
        public DeviceInformation DeviceInformation { get; private set; }
        public IDeviceProperties DeviceProperties { get; }
        public bool IsConnected { get; private set; }
        public ConnectionType ConnectionType => ConnectionType.Usb;
        public string Name => DeviceInformation.DisplayName;

        private DeviceEnum DeviceId => DeviceEnum.EasyTymp;

        private bool IsActive => m_connector != null;

        /// <summary>
        /// SerialNumber is copied from the current DeviceInformation. On the first call from the
        /// constructor that is still null, so the serial is null; on later rebuilds the last known
        /// serial is kept.
        /// </summary>
        private DeviceInformation CreateDefaultDeviceInformation() => new DeviceInformation
        {
            Id = DeviceId,
            IsAudiometryAcSupported = false,
            IsAudiometryBcAndMaskingSupported = DeviceProperties.IsBcAndMaskingSupported,
            DisplayName = DeviceProperties.Name,
            SerialNumber = DeviceInformation?.SerialNumber,
        };

        public void Activate()
        {
            try
            {
                // A second Activate while already active does nothing, so detection is not asked
                // for again.
                if (m_connector == null)
                {
                    m_connector = new Connector();
                    // The connector is assigned before detection is requested, so IsActive is
                    // already true for any plug notice that follows.
                    m_usbDetector?.Detect(ProductId);
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged. If the Connector constructor throws, m_connector stays
                // null and a later Activate tries again; if Detect throws, the connector stays
                // set.
                MessageLogger.Log(LogLevel.Error, this, $"Failed to activate device {DeviceInformation.DisplayName}!", ex);
            }
        }

        public void Deactivate()
        {
            // Dispose also runs this. With no connector, only the flag reset and the property
            // caching take effect.
            m_connector?.Dispose();
            m_connector = null;
            IsConnected = false;
            (DeviceProperties as Class.DeviceProperties)?.Cache();
        }

        public void RequestDeactivation()
        {
        }

        public void RequestMeasurements()
        {
        }

        public void ResetAllMeasurements()
        {
        }

        /// <summary>
        /// True only when the device is active and a unit was opened.
        /// </summary>
        public Task<bool> CheckForResponse() => Task.FromResult(IsActive && IsConnected);

        public void UpdateConnectionStatus(bool connecting, string serialNumber)
        {
            // While inactive, the notice is passed on to LinkStatusChanged unchanged.
            if (IsActive)
            {
                // Open is tried only for a plug-in notice. On an unplug notice the short-circuit
                // leaves IsConnected false without touching the connector.
                IsConnected = connecting && m_connector.Open(serialNumber);
                if (IsConnected)
                {
                    var unit = m_connector.Device;
                    // Rebuilt from the defaults, keeping the previous serial number. The board
                    // number then takes the serial passed in.
                    DeviceInformation = CreateDefaultDeviceInformation();
                    DeviceInformation.BoardNumber = serialNumber;
                    DeviceInformation.FirmwareVersion = unit.FirmwareVersion;
                    DeviceInformation.LastCalibration = unit.LastCalibrationDate;
                    // This flag is stored on the properties, which Deactivate caches.
                    DeviceProperties.TympanometryIsUncompensated = unit.ShowTympanometryUncompensated;
                }

                // Listeners hear the real outcome: a plug notice whose Open fails is reported as
                // false.
                connecting = IsConnected;
            }

            LinkStatusChanged?.Invoke(connecting, serialNumber);
        }

        public async Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(bool includeMeasurements, IProgress<double?> progress = null)
        {
            if (!IsConnected)
            {
                // Nothing is downloaded while not connected.
                return Enumerable.Empty<IDevicePatient>();
            }

            // The unit is taken once, so its reflex, pass/fail and compensation flags are applied
            // to every patient's sessions.
            var unit = m_connector.Device;
            // ToList forces the download to run inside Task.Run, so device reads and progress
            // reports happen off the caller's thread.
            var patients = await Task.Run(() => m_connector.DownloadPatients(includeMeasurements, progress).ToList());

            // When includeMeasurements is false, each patient gets an empty test-data list instead
            // of converted sessions.
            return patients.Select(patient => new DevicePatient(patient.FirstName, patient.LastName, patient.BirthDate, patient.UniqueId, patient.Id)
            {
                TestDataList = includeMeasurements
                    ? DataConverter.ConvertSessionsToTestData(patient, DeviceInformation, unit.IsReflexReversed, unit.ShowPassFail, unit.ShowTympanometryUncompensated).ToList()
                    : new List<DRATELIO.Common.TestData.Interface.ITestData>(),
            }).ToList();
        }

        public void Dispose() => Deactivate();
    }
}
