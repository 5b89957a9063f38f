/*
 * Keeps only one device active at a time: asking for a different device deactivates the previous
 * one before the base lookup records the new one. Its event wrappers forward settings, test-data
 * and cleared events only when they come from the current device, so events from other attached
 * devices are dropped.
 */
using System;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Communication.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement
{
    public class SingleDeviceManager : BaseDeviceManager
    {
        #region Construction

        public SingleDeviceManager(DeviceEnum[] supportedDevices)
            : base(supportedDevices)
        {

        }
        #endregion

        #region Methods

        public override IDevice GetDevice(DeviceEnum device)
        {
            // Asking for the same device type again leaves it active; switching from one type to
            // another calls Deactivate on the first, then base.GetDevice stores the second.
            if (m_currentDevice != null && device != m_currentDevice.DeviceInformation.Id)
            {
                MessageLogger.Log(LogLevel.Debug, GetType(), $"Releasing device '{device}'");
                m_currentDevice.Deactivate();
                m_currentDevice = null;
            }

            return base.GetDevice(device);
        }

        protected override DeviceSettingsChangedDelegate OnDeviceSettingsChanged(DeviceEnum deviceType, EventHandler<DeviceSettingsChangedEventArgs> eventHandler)
        {
            return () =>
            {
                // Compares against m_currentDevice when the event fires, not when the handler was
                // subscribed, so the filter follows later GetDevice calls.
                if (deviceType == m_currentDevice.DeviceInformation.Id)
                    eventHandler(this, new DeviceSettingsChangedEventArgs(deviceType));
            };
        }

        protected override TestDataReceivedDelegate OnDeviceTestDataReceived(DeviceEnum deviceType, EventHandler<DeviceTestDataReceivedEventArgs> eventHandler)
        {
            return d =>
            {
                // Null test data is logged as a warning and never forwarded.
                if (d == null)
                {
                    MessageLogger.Log(LogLevel.Warning, this, ErrorEnum.FileNotFound.ToString());
                    return;
                }

                if (deviceType == m_currentDevice.DeviceInformation.Id)
                    eventHandler(this, new DeviceTestDataReceivedEventArgs(deviceType, d));
            };
        }

        protected override TestDataClearedDelegate OnDeviceTestDataCleared(DeviceEnum deviceType, EventHandler<DeviceTestDataClearedEventArgs> eventHandler)
        {
            return () =>
            {
                if (deviceType == m_currentDevice.DeviceInformation.Id)
                    eventHandler(this, new DeviceTestDataClearedEventArgs(deviceType));
            };
        }

        #endregion
    }
}
