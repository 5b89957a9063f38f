/*
 * Presents the tympanometer to the device manager. Activate creates the connector client and asks
 * the USB detector for the product id. A plug notice while active connects the client by serial
 * number and asks for the device information and settings; from then on the device pushes every
 * finished session, which is split into one session per kind of measurement and raised as test data
 * through TestDataReceived. Settings update the device properties before DeviceSettingsChanged is
 * raised. Deactivate, also used by Dispose, releases the client and caches the properties.
 */
using System;
using System.Threading.Tasks;
using Dratelio.Rome;
using Dratelio.Rome.Impedance;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Devices.touchTymp
{
    /// <summary>
    /// Unlike the patient-download device, this one is fed by client events that are registered
    /// only while connected.
    /// </summary>
    internal class Device : IDevice
    {
        /// <summary>
        /// Non-null exactly while the device is active. ReleaseClient disposes it and sets it back
        /// to null.
        /// </summary>
        private Client m_client;
        /// <summary>
        /// The last settings the device pushed. It is null until the first push, and the converters
        /// then use their fallbacks.
        /// </summary>
        private Dratelio.Rome.Settings m_settings;
        private readonly UsbDetector m_usbDetector;

        internal Device(UsbDetector usbDetector)
        {
            m_usbDetector = usbDetector;
            // The properties must exist before CreateDefaultDeviceInformation reads their Name and
            // IsBcAndMaskingSupported.
            DeviceProperties = Class.DeviceProperties.CreateFromCache(DeviceId);
            DeviceInformation = CreateDefaultDeviceInformation();
        }

        public event LinkStatusChangedDelegate LinkStatusChanged;
        public event TestDataReceivedDelegate TestDataReceived;
        public event TestDataClearedDelegate TestDataCleared;
        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        public int ProductId => 0x1017;
        public bool IsPcConnectionLicensed => true;
        public bool HasBluetoothSupport => false;
        public DeviceInformation DeviceInformation { get; private set; }
        public IDeviceProperties DeviceProperties { get; }
        public bool IsConnected { get; private set; }
        public ConnectionType ConnectionType => ConnectionType.Usb;

        private DeviceEnum DeviceId => DeviceEnum.Rome;

        private bool IsActive => m_client != null;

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
                if (m_client == null)
                {
                    m_client = new Client();
                    // The client is assigned before detection is requested, so IsActive is already
                    // true for any plug notice that follows.
                    m_usbDetector?.Detect(ProductId);
                }
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Error, this, $"Failed to activate device {DeviceInformation.DisplayName}!", ex);
            }
        }

        /// <summary>
        /// ReleaseClient removes the handlers before disposing the client, so no client event
        /// reaches this object afterwards.
        /// </summary>
        public void Deactivate()
        {
            ReleaseClient();
            IsConnected = false;
            (DeviceProperties as Class.DeviceProperties)?.Cache();
        }

        public void RequestDeactivation() => Deactivate();

        /// <summary>
        /// The device sends every finished session by itself.
        /// </summary>
        public void RequestMeasurements()
        {
        }

        public void ResetAllMeasurements()
        {
        }

        public Task<bool> CheckForResponse() => Task.FromResult(IsActive && IsConnected);

        public void UpdateConnectionStatus(bool connecting, string serialNumber)
        {
            if (IsActive)
            {
                // Handlers are removed first because every successful connect adds them again.
                // Without this, each session would be raised twice after a second plug notice.
                UnregisterEvents();
                IsConnected = false;

                try
                {
                    if (connecting && m_client.Connect(serialNumber))
                    {
                        // Handlers are attached before the requests so the replies to both
                        // requests are caught. IsConnected becomes true only after both requests
                        // return without throwing.
                        RegisterEvents();
                        m_client.RequestDeviceInformation();
                        m_client.RequestSettings();
                        IsConnected = true;
                    }
                }
                catch (Exception ex)
                {
                    // After a failure the handlers are removed and IsConnected stays false. The
                    // client is kept, so a later plug notice can try again.
                    UnregisterEvents();
                    MessageLogger.Log(LogLevel.Error, this, $"Failed to connect to device {DeviceInformation.DisplayName}!", ex);
                }

                // Listeners hear the real outcome rather than the notice's own flag.
                connecting = IsConnected;
            }

            LinkStatusChanged?.Invoke(connecting, serialNumber);
        }

        public void Dispose() => Deactivate();

        private void RegisterEvents()
        {
            m_client.DeviceInformationChanged += OnDeviceInformationChanged;
            m_client.SettingsChanged += OnSettingsChanged;
            m_client.SessionChanged += OnSessionChanged;
        }

        private void UnregisterEvents()
        {
            // ReleaseClient can run before any Activate, when no client exists yet.
            if (m_client == null)
                return;

            m_client.DeviceInformationChanged -= OnDeviceInformationChanged;
            m_client.SettingsChanged -= OnSettingsChanged;
            m_client.SessionChanged -= OnSessionChanged;
        }

        private void ReleaseClient()
        {
            UnregisterEvents();
            m_client?.Dispose();
            m_client = null;
        }

        private void OnDeviceInformationChanged(DeviceInformationModel deviceInformationModel)
        {
            // Rebuilt from the defaults. The device serial then fills both SerialNumber and
            // BoardNumber, and AC support follows the device's audiometry model.
            DeviceInformation = CreateDefaultDeviceInformation();
            DeviceInformation.SerialNumber = deviceInformationModel.SerialNumber;
            DeviceInformation.BoardNumber = deviceInformationModel.SerialNumber;
            DeviceInformation.ProbeNumber = deviceInformationModel.ProbeSerialNumber;
            DeviceInformation.FirmwareVersion = deviceInformationModel.FirmwareVersion;
            DeviceInformation.LastCalibration = deviceInformationModel.LastCalibrationDate;
            DeviceInformation.IsAudiometryAcSupported = deviceInformationModel.Audiometry.IsSupported();
        }

        private void OnSettingsChanged(Dratelio.Rome.Settings settings)
        {
            m_settings = settings;
            // Null settings clear these properties to null, and m_settings becomes null, so later
            // conversions use their fallbacks.
            DeviceProperties.AudiogramSymbolSet = settings?.SymbolSet.ToAudiogramSymbolSet();
            DeviceProperties.DisplayType = settings?.AudiometryDisplayType.ToTestDataDisplayType();
            DeviceProperties.TympanometryIsUncompensated = settings?.TympanogramCompensation.ToNullableBool(TympanogramCompensation.Uncompensated);
            (DeviceProperties as Class.DeviceProperties)?.Cache();
            DeviceSettingsChanged?.Invoke();
        }

        private void OnSessionChanged(DBSession session)
        {
            // Each session produced by Distinct is converted on its own and raised as a separate
            // TestDataReceived.
            foreach (var measurementSession in session.Distinct())
            {
                TestDataReceived?.Invoke(Convert(measurementSession));
            }
        }

        /// <summary>
        /// An audiometry session becomes audiometry test data, any other session impedance test
        /// data, dated with the session start.
        /// </summary>
        private ITestData Convert(DBSession session)
        {
            if (MeasurementType.Audiometry == session.Type())
            {
                // The two branches differ only in the measurement interface of the builder. Each
                // creates the test data, adds the device information, then adds the session with
                // m_settings, which may be null.
                var audiometryBuilder = new TestDataBuilder<IAudiometryMeasurements>(t => t.GetName(), MessageLogger.Instance);
                audiometryBuilder.CreateNewTestData(session.StartDate);
                audiometryBuilder.AddDeviceInformation(DeviceInformation);
                return audiometryBuilder.AddDbSession(session, m_settings).GetTestData();
            }

            var impedanceBuilder = new TestDataBuilder<IImpedanceMeasurements>(t => t.GetName(), MessageLogger.Instance);
            impedanceBuilder.CreateNewTestData(session.StartDate);
            impedanceBuilder.AddDeviceInformation(DeviceInformation);
            return impedanceBuilder.AddDbSession(session, m_settings).GetTestData();
        }
    }
}
