// Stand-in for the machine's USB bus, for the maker's USB detection library (DRATELIO.Communication).
// It keeps the attached devices in memory. A test or example plugs and unplugs simulated devices
// here, and every UsbDetector watching the device's vendor id hears of it, as it would of a real
// plug. A device may bring a virtual COM port (USB-serial bridge), found by UsbPortProvider.
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Communication.Enums;

namespace DRATELIO.Communication.Class
{
    public static class UsbBus
    {
        private static readonly object m_lock = new object();
        private static readonly List<AttachedDevice> m_devices = new List<AttachedDevice>();
        private static readonly List<UsbDetector> m_detectors = new List<UsbDetector>();

        public static void Plug(int vendorId, int productId, string serialNumber, string portName = null)
        {
            var device = new AttachedDevice(vendorId, new UsbDeviceInfo { ProductId = productId, SerialNumber = serialNumber }, portName);
            lock (m_lock)
            {
                m_devices.Add(device);
            }
            Notify(PlugEnum.Plug, device);
        }

        public static void Unplug(int productId, string serialNumber)
        {
            AttachedDevice device;
            lock (m_lock)
            {
                device = m_devices.FirstOrDefault(d => d.Info.ProductId == productId && d.Info.SerialNumber == serialNumber);
                if (device == null)
                {
                    return;
                }
                m_devices.Remove(device);
            }
            Notify(PlugEnum.Unplug, device);
        }

        internal static void Register(UsbDetector detector)
        {
            lock (m_lock)
            {
                m_detectors.Add(detector);
            }
        }

        internal static void Unregister(UsbDetector detector)
        {
            lock (m_lock)
            {
                m_detectors.Remove(detector);
            }
        }

        internal static IReadOnlyList<AttachedDevice> Devices
        {
            get
            {
                lock (m_lock)
                {
                    return m_devices.ToList();
                }
            }
        }

        private static void Notify(PlugEnum direction, AttachedDevice device)
        {
            List<UsbDetector> detectors;
            lock (m_lock)
            {
                detectors = m_detectors.ToList();
            }
            foreach (var detector in detectors)
            {
                detector.Report(direction, device);
            }
        }

        internal class AttachedDevice
        {
            public AttachedDevice(int vendorId, UsbDeviceInfo info, string portName)
            {
                VendorId = vendorId;
                Info = info;
                PortName = portName;
            }

            public int VendorId { get; }
            public UsbDeviceInfo Info { get; }
            public string PortName { get; }
        }
    }
}
