/*
 * Wraps an IDeviceManager, passing detection, device lookup and event subscriptions through to it
 * while adding settings-based behaviour. On construction it subscribes to connection-status and
 * test-data events. When a device is first reported linked, it records that in the general
 * settings, saves the module settings and sends a tracking event. For device types whose
 * SuppliesSerialNumber is false, both GetDevice and incoming test data get their serial number
 * from the stored device info. Dispose removes both handlers before disposing the wrapped manager.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.SybeNo.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.ViewModelsLib.Class
{
    public class SettingsHandlingDecorator : IDeviceManager, IDisposable
    {
        #region .ctor

        public SettingsHandlingDecorator(IDeviceManager deviceManager)
        {
            DeviceManager = deviceManager;
            DeviceManager.Subscribe<DeviceConnectionStatusChangedEventArgs>(OnDeviceConnectionStatusChanged);
            DeviceManager.Subscribe<DeviceTestDataReceivedEventArgs>(OnDeviceTestDataReceived);
        }

        #endregion

        #region Proeprties

        private IDeviceManager DeviceManager { get; }

        public IEnumerable<IDevice> AllDevices => DeviceManager.AllDevices;

        /// <summary>
        /// The pair is built again on each enumeration, so it always reflects the settings as they
        /// are when it is read.
        /// </summary>
        private IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                yield return new Tuple<string, string>("LinkedDevices", SettingsManager.Get<GeneralSettings>().DeviceInfoItems
                    .Where(d => d.WasLinked)
                    .Select(d => d.Type)
                    .StringJoin("|"));
            }
        }

        #endregion

        #region Methods

        public void DetectDevices() => DeviceManager.DetectDevices();

        private void OnDeviceConnectionStatusChanged(object sender, DeviceConnectionStatusChangedEventArgs e)
        {
            // A missing item and one whose WasLinked is false are treated alike because of ?. and
            // != true, so repeated link events for an already recorded type don't save or track
            // again; SingleOrDefault throws if two items share the type.
            if (e.IsLinked == true && SettingsManager.Get<GeneralSettings>().DeviceInfoItems.SingleOrDefault(d => d.Type == e.Device)?.WasLinked != true)
            {
                SettingsManager.Get<GeneralSettings>().DeviceInfoItems.MarkAsLinked(e.Device);
                SettingsManager.Save<DRATELIO.Settings.AllUsers.ModuleSettings>();

                // This runs after MarkAsLinked, so the list of linked types sent with the event
                // already includes the newly linked device.
                Common.Tracking.Wpf.Tracker.Instance.TrackEvent("PLUG", "Device", "New device linked", (int)e.Device,
                    additionalParameters: TrackedProperties.ToList());
            }
        }

        public IDevice GetDevice(DeviceEnum deviceType)
        {
            var device = DeviceManager.GetDevice(deviceType);
            // The serial number is set on the device object returned by the wrapped manager,
            // replacing whatever it held.
            if (!deviceType.SuppliesSerialNumber())
            {
                device.DeviceInformation.SerialNumber = SettingsManager.Get<GeneralSettings>().DeviceInfoItems.GetSerialNumber(deviceType);
            }
            return device;
        }

        public void Subscribe<T>(EventHandler<T> eventHandler) where T : EventArgs => DeviceManager.Subscribe(eventHandler);

        public void Unsubscribe<T>(EventHandler<T> eventHandler) where T : EventArgs => DeviceManager.Unsubscribe(eventHandler);

        private void OnDeviceTestDataReceived(object sender, DeviceTestDataReceivedEventArgs e)
        {
            // The event's TestData object is changed in place, so anything else holding that
            // object sees the stored serial number.
            if (!e.TestData.DeviceType.SuppliesSerialNumber())
            {
                e.TestData.DeviceInformation.SerialNumber = SettingsManager.Get<GeneralSettings>().DeviceInfoItems.GetSerialNumber(e.TestData.DeviceType);
            }
        }

        public void Dispose()
        {
            // Handlers are removed first so the wrapped manager stops calling into this object
            // before it is disposed.
            DeviceManager.Unsubscribe<DeviceTestDataReceivedEventArgs>(OnDeviceTestDataReceived);
            DeviceManager.Unsubscribe<DeviceConnectionStatusChangedEventArgs>(OnDeviceConnectionStatusChanged);
            DeviceManager.Dispose();
        }

        #endregion
    }
}
