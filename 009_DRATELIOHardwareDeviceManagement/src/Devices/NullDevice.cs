/*
 * Device that GetDevice returns for a type the manager does not support. It reports no connection,
 * an undefined connection type and default properties, and every command on it does nothing.
 */
using System.Threading.Tasks;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Devices
{
    public class NullDevice : IDevice
    {
        #region Members
        private static NullDevice m_instance;
        #endregion

        #region Events

        /// <summary>
        /// Declared for the interface but never raised, so subscribing to them has no effect.
        /// </summary>
        public event LinkStatusChangedDelegate LinkStatusChanged;
        public event TestDataReceivedDelegate TestDataReceived;
        public event TestDataClearedDelegate TestDataCleared;
        public event DeviceSettingsChangedDelegate DeviceSettingsChanged;
        #endregion

        /// <summary>
        /// Created on first access and shared afterwards, so every unsupported lookup returns the
        /// same object.
        /// </summary>
        public static NullDevice Instance => m_instance ?? (m_instance = new NullDevice());

        public int ProductId { get; } = 0x0;
        public Common.TestData.Device.DeviceInformation DeviceInformation { get; } = new Common.TestData.Device.DeviceInformation();
        public bool IsConnected => false;
        public ConnectionType ConnectionType => ConnectionType.Undefined;
        public IDeviceProperties DeviceProperties { get; } = Class.DeviceProperties.CreateDefault(DeviceEnum.Undefined);
        public bool IsPcConnectionLicensed => true;
        public bool HasBluetoothSupport { get { return false; } }

        public void Activate() { }
        public void Deactivate() { }
        /// <summary>
        /// Completes at once with false, so a caller waiting for a response never waits on the
        /// device.
        /// </summary>
        public Task<bool> CheckForResponse()
        {
            return Task.FromResult(false);
        }
        public void RequestMeasurements() { }
        public void RequestDeactivation() { }
        public void ResetAllMeasurements() { }
        /// <summary>
        /// Ignores plug notices, so IsConnected stays false.
        /// </summary>
        public void UpdateConnectionStatus(bool connecting, string serialNumber) { }
        public void Dispose() { }
    }
}
