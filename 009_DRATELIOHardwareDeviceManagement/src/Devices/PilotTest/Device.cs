/*
 * Presents the USB device to the device manager. Activate creates the connector and asks the USB
 * detector to look for product id 0x101B. UpdateConnectionStatus records connects and disconnects
 * and rebuilds the device information. RequestMeasurements subscribes for one reply, which
 * OnNewMeasurementsReceived converts with DataConverter and raises as TestDataReceived.
 * m_connector also serves as the active flag: Deactivate clears it and writes the device
 * properties to the cache. Activate must come before RequestMeasurements, because the connector is
 * used there without a null check.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.Hardware.Pilot;
using DRATELIO.Hardware.Pilot.Common;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Devices.PilotTest
{
    public class Device : IDevice
    {
        /// <summary>
        /// This is null while the device is inactive, and IsActive is derived from it.
        /// </summary>
        private Connector m_connector;

        private readonly UsbDetector m_detector;

        internal Device(UsbDetector usbDetector)
        {
            m_detector = usbDetector;

            // Properties are loaded first because CreateDefaultDeviceInformation reads their Name
            // and IsBcAndMaskingSupported.
            DeviceProperties = Class.DeviceProperties.CreateFromCache(DeviceId);
            DeviceInformation = CreateDefaultDeviceInformation();
        }

        public event LinkStatusChangedDelegate LinkStatusChanged;

        public event TestDataReceivedDelegate TestDataReceived;

        public event TestDataClearedDelegate TestDataCleared;

        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;

        public int ProductId => 0x101B;

        public bool IsPcConnectionLicensed => true;

        public bool HasBluetoothSupport => false;

        public DeviceInformation DeviceInformation { get; private set; }

        public IDeviceProperties DeviceProperties { get; }

        public bool IsConnected { get; private set; }

        public ConnectionType ConnectionType => ConnectionType.Usb;

        private DeviceEnum DeviceId => DeviceEnum.AVANT;

        private bool IsActive => m_connector != null;

        private DeviceInformation CreateDefaultDeviceInformation()
        {
            // The serial number is carried over from the previous DeviceInformation. It is null on
            // the call from the constructor, since nothing has been assigned yet.
            return new DeviceInformation
            {
                Id = DeviceEnum.AVANT,
                IsAudiometryAcSupported = true,
                IsAudiometryBcAndMaskingSupported = DeviceProperties.IsBcAndMaskingSupported,
                DisplayName = DeviceProperties.Name,
                SerialNumber = DeviceInformation?.SerialNumber,
            };
        }

        public void RequestMeasurements()
        {
            // The handler is attached for each request and removed in its first call, so each
            // request is converted once.
            m_connector.NewMeasurementsReceived += OnNewMeasurementsReceived;
            m_connector.GetMeasurement();
        }

        void OnNewMeasurementsReceived(IEnumerable<Pilot.Common.Pilot> measurements)
        {
            // Unsubscribing happens before any early return, so the handler is removed even when
            // the reply is empty.
            var connector = m_connector;
            if (connector != null)
            {
                connector.NewMeasurementsReceived -= OnNewMeasurementsReceived;
            }

            if (measurements is null || !measurements.Any())
            {
                MessageLogger.Log(LogLevel.Warning, this, $"Received empty measurements!");
                return;
            }

            // The firmware version and calibration date come from the first record, the same one
            // DataConverter uses. The date replaces the one taken from the connector at connect.
            DeviceInformation.FirmwareVersion = measurements.FirstOrDefault()?.DeviceInfo?.FirmwareVersion;
            DeviceInformation.LastCalibration = measurements.FirstOrDefault()?.DeviceInfo?.CalibrationDate;
            var convertedMeasurements = DataConverter.Convert(measurements, DeviceInformation);
            if (convertedMeasurements == null)
            {
                MessageLogger.Log(LogLevel.Warning, this, $"Received empty measurements!");
                return;
            }

            // Properties are updated even when the result has no thresholds and no event is
            // raised.
            UpdateDeviceProperties(convertedMeasurements);
            // A result with no thresholds, such as one from a speech-only record, is dropped
            // without notice.
            if (convertedMeasurements.Get<IAudiometryMeasurements>().HasThresholds)
            {
                TestDataReceived?.Invoke(convertedMeasurements);
            }
        }

        public void RequestDeactivation()
        { }

        public void Activate()
        {
            try
            {
                // Repeat calls while the device is active do nothing, so detection starts only on
                // the first activation. Exceptions are logged and not rethrown.
                if (m_connector is null)
                {
                    m_connector = new Connector();
                    m_detector?.Detect(ProductId);
                }
            }
            catch (Exception exception)
            {
                MessageLogger.Log(LogLevel.Error, this, $"Failed to activate device {DeviceInformation.DisplayName}!", exception);
            }
        }

        public void Deactivate()
        {
            if (m_connector != null)
            {
                m_connector.NewMeasurementsReceived -= OnNewMeasurementsReceived;
            }
            m_connector = null;
            // Resetting this makes CheckForResponse report false until the next connect.
            IsConnected = false;
            (DeviceProperties as Class.DeviceProperties)?.Cache();
        }

        public Task<bool> CheckForResponse()
        {
            // This is true only when the device is activated and a connect has been reported.
            return Task.FromResult(IsActive && IsConnected);
        }

        public void UpdateConnectionStatus(bool connecting, string serialNumber)
        {
            // While inactive, the event is still forwarded but no state changes.
            if (!IsActive)
            {
                LinkStatusChanged?.Invoke(connecting, serialNumber);
                return;
            }

            if (connecting)
            {
                IsConnected = true;
                // The information is rebuilt, keeping the old serial number. BoardNumber gets the
                // serial passed in, and the calibration date comes from the connector.
                DeviceInformation = CreateDefaultDeviceInformation();
                DeviceInformation.BoardNumber = serialNumber;
                DeviceInformation.LastCalibration = m_connector.LastCalibrationDate;

                DeviceInformation.IsAudiometryAcSupported = true;
                DeviceInformation.IsAudiometryBcAndMaskingSupported = DeviceProperties.IsBcAndMaskingSupported;
            }
            else
            {
                // A disconnect keeps the last DeviceInformation for later display.
                IsConnected = false;
            }

            LinkStatusChanged?.Invoke(connecting, serialNumber);
        }

        public void Dispose()
        {
            // Disposing only deactivates; no other resources are released here.
            Deactivate();
        }

        private void UpdateDeviceProperties(ITestData testData)
        {
            var audiometryMeasurements = testData.Get<IAudiometryMeasurements>();

            if (audiometryMeasurements != null)
            {
                DeviceProperties.AudiogramSymbolSet = audiometryMeasurements.SymbolSet;
                DeviceProperties.DisplayType = audiometryMeasurements.DisplayType;
                DeviceProperties.EarSideIsInterchanged = audiometryMeasurements.ShowsEarSidesInterchanged;
                // This is forced to false after every conversion, so the next connect at 241
                // reports no BC or masking support.
                DeviceProperties.IsBcAndMaskingSupported = false;

            }
        }

        public void ResetAllMeasurements()
        {
            // no function
        }
    }
}
