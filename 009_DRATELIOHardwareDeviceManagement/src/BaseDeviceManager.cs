/*
 * Owns one USB detector that every supported device object shares, and maps each device type to
 * the object created for it. Plug and unplug notices from the detector are routed by product id to
 * the matching device, which updates its own connection state. Callers pick the working device
 * through GetDevice, which records it as current. Handlers are subscribed through wrappers made
 * for each device, so every forwarded event names its device type. Subclasses supply the wrappers
 * for settings and test-data events and decide how those are filtered. Dispose detaches from the
 * detector and disposes every device.
 */
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement.Class;
using DRATELIO.Hardware.DeviceManagement.Devices;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Hardware.DeviceManagement
{
    public abstract class BaseDeviceManager : IDeviceManager, IDisposable
    {
        #region Members

        /// <summary>
        /// Set by GetDevice, which leaves a NullDevice here rather than null when it returns, and
        /// read by the subclass event wrappers.
        /// </summary>
        protected IDevice m_currentDevice;
        /// <summary>
        /// Created in the constructor and handed to every device, so all devices share one
        /// detector.
        /// </summary>
        private readonly UsbDetector m_usbDetector;

        internal const int DratelioVendorId = 0x0EEA;
        #endregion

        #region Events

        protected abstract DeviceSettingsChangedDelegate OnDeviceSettingsChanged(DeviceEnum deviceType, EventHandler<DeviceSettingsChangedEventArgs> eventHandler);
        protected abstract TestDataReceivedDelegate OnDeviceTestDataReceived(DeviceEnum deviceType, EventHandler<DeviceTestDataReceivedEventArgs> eventHandler);
        protected abstract TestDataClearedDelegate OnDeviceTestDataCleared(DeviceEnum deviceType, EventHandler<DeviceTestDataClearedEventArgs> eventHandler);
        #endregion

        private readonly Dictionary<DeviceEnum, IDevice> m_supportedDevices = new Dictionary<DeviceEnum, IDevice>();
        /// <summary>
        /// The wrapper made by Subscribe for each device and handler, so Unsubscribe removes that
        /// same wrapper.
        /// </summary>
        private readonly List<(DeviceEnum DeviceType, Delegate Handler, Delegate Wrapper)> m_wrappers = new List<(DeviceEnum, Delegate, Delegate)>();
        /// <summary>
        /// Vendor ids the detector watches for, passed to it once in the constructor.
        /// </summary>
        private readonly IEnumerable<int> m_detectorVendorIds = new[] { DratelioVendorId, 0x0403 };

        protected BaseDeviceManager(DeviceEnum[] supportedDevices)
        {
            m_usbDetector = new UsbDetector(m_detectorVendorIds);

            // A repeated device type overwrites the earlier entry, so each type maps to exactly
            // one device object.
            foreach (var dev in supportedDevices)
                m_supportedDevices[dev] = DeviceFactory.Create(dev, m_usbDetector);

            // Subscribed only after the map is filled, so the handler never sees a partly built
            // map.
            m_usbDetector.Plugged += OnUsbConnectorPlugged;
        }

        public IEnumerable<IDevice> AllDevices { get { return m_supportedDevices.Values; } }

        private void OnUsbConnectorPlugged(Communication.Enums.PlugEnum direction, UsbDeviceInfo usbDeviceInfo)
        {
            // An Unknown direction counts as plugged and any other non-Plug direction counts as
            // unplugged; for example Unplug gives plugged = false.
            var plugged = Communication.Enums.PlugEnum.Plug == direction || Communication.Enums.PlugEnum.Unknown == direction;
            // Matches on product id alone: SingleOrDefault throws if two supported devices share a
            // product id, and a USB device with no match yields null and is ignored.
            var device = m_supportedDevices.Values.SingleOrDefault(d => d.ProductId == usbDeviceInfo.ProductId);
            device?.UpdateConnectionStatus(plugged, usbDeviceInfo.SerialNumber);
        }

        public void DetectDevices()
        {
            m_usbDetector.DetectAll();
        }

        public virtual IDevice GetDevice(DeviceEnum device)
        {
            // TryGetValue writes straight into m_currentDevice and leaves it null on a miss, so
            // the else branch replaces it with the shared NullDevice and callers never receive
            // null.
            if (m_supportedDevices.TryGetValue(device, out m_currentDevice))
                MessageLogger.Log(Common.Logging.Enums.LogLevel.Debug, GetType(), $"Retrieving device '{device}'");
            else
            {
                MessageLogger.Log(Common.Logging.Enums.LogLevel.Debug, GetType(), $"Creating null device '{device}'");
                m_currentDevice = NullDevice.Instance;
            }

            return m_currentDevice;
        }

        public virtual void Subscribe<T>(EventHandler<T> eventHandler) where T : EventArgs
        {
            foreach (var device in m_supportedDevices)
            {
                // The handler's runtime type picks which device event to hook; a handler for any
                // other EventArgs type matches no case and is silently ignored.
                switch (eventHandler)
                {
                    case EventHandler<DeviceConnectionStatusChangedEventArgs> evConnectionStatusChanged:
                        // Each device gets its own wrapper that carries device.Key, so one handler
                        // learns which device raised the event.
                        device.Value.LinkStatusChanged += Track(device.Key, eventHandler, OnDeviceLinkStatusChanged(device.Key, evConnectionStatusChanged));
                        break;
                    case EventHandler<DeviceSettingsChangedEventArgs> evSettingsChanged:
                        device.Value.DeviceSettingsChanged += Track(device.Key, eventHandler, OnDeviceSettingsChanged(device.Key, evSettingsChanged));
                        break;
                    case EventHandler<DeviceTestDataReceivedEventArgs> evTestDataReceived:
                        device.Value.TestDataReceived += Track(device.Key, eventHandler, OnDeviceTestDataReceived(device.Key, evTestDataReceived));
                        break;
                    case EventHandler<DeviceTestDataClearedEventArgs> evTestDataCleared:
                        device.Value.TestDataCleared += Track(device.Key, eventHandler, OnDeviceTestDataCleared(device.Key, evTestDataCleared));
                        break;
                }
            }
        }

        public virtual void Unsubscribe<T>(EventHandler<T> eventHandler) where T : EventArgs
        {
            foreach (var device in m_supportedDevices)
            {
                switch (eventHandler)
                {
                    case EventHandler<DeviceConnectionStatusChangedEventArgs> evConnectionStatusChanged:
                        device.Value.LinkStatusChanged -= Untrack<LinkStatusChangedDelegate>(device.Key, evConnectionStatusChanged);
                        break;
                    case EventHandler<DeviceSettingsChangedEventArgs> evSettingsChanged:
                        device.Value.DeviceSettingsChanged -= Untrack<DeviceSettingsChangedDelegate>(device.Key, evSettingsChanged);
                        break;
                    case EventHandler<DeviceTestDataReceivedEventArgs> evTestDataReceived:
                        device.Value.TestDataReceived -= Untrack<TestDataReceivedDelegate>(device.Key, evTestDataReceived);
                        break;
                    case EventHandler<DeviceTestDataClearedEventArgs> evTestDataCleared:
                        device.Value.TestDataCleared -= Untrack<TestDataClearedDelegate>(device.Key, evTestDataCleared);
                        break;
                }
            }
        }

        private TWrapper Track<TWrapper>(DeviceEnum deviceType, Delegate eventHandler, TWrapper wrapper) where TWrapper : Delegate
        {
            lock (m_wrappers)
            {
                m_wrappers.Add((deviceType, eventHandler, wrapper));
            }
            return wrapper;
        }

        /// <summary>
        /// Takes back the last wrapper subscribed for the device and handler; null, which removes
        /// nothing, when there is none.
        /// </summary>
        private TWrapper Untrack<TWrapper>(DeviceEnum deviceType, Delegate eventHandler) where TWrapper : Delegate
        {
            lock (m_wrappers)
            {
                var index = m_wrappers.FindLastIndex(w => w.DeviceType == deviceType && Equals(w.Handler, eventHandler) && w.Wrapper is TWrapper);
                if (index < 0)
                {
                    return null;
                }
                var wrapper = (TWrapper)m_wrappers[index].Wrapper;
                m_wrappers.RemoveAt(index);
                return wrapper;
            }
        }

        protected virtual LinkStatusChangedDelegate OnDeviceLinkStatusChanged(DeviceEnum deviceType, EventHandler<DeviceConnectionStatusChangedEventArgs> eventHandler)
        {
            // Turns the device's (linked, serialNumber) callback into the standard event pattern,
            // with this manager as sender and the captured device type in the args.
            return (linked, serialNumber) => eventHandler.Invoke(this, new DeviceConnectionStatusChangedEventArgs(deviceType, linked, serialNumber));
        }

        public void Dispose()
        {
            if (m_usbDetector != null)
            {
                // Detaches before disposing the detector so no plug notice reaches devices that
                // are about to be disposed.
                m_usbDetector.Plugged -= OnUsbConnectorPlugged;
                m_usbDetector.Dispose();
            }

            foreach (var dev in m_supportedDevices.Values)
            {
                MessageLogger.Log(Common.Logging.Enums.LogLevel.Debug, GetType(), $"Disposing device '{dev.DeviceInformation.Id}'");
                dev.Dispose();
            }

            MessageLogger.Log(Common.Logging.Enums.LogLevel.Debug, GetType(), $"SingleDeviceManager was disposed");
        }
    }
}
