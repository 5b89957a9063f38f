// Stand-in for the USB bus and the operating system's USB CDC (virtual COM port) driver that
// SELDAVEX.Common.CDCCommunication talks through. Devices are plugged in and out by code (a test or
// an example); the bus lists them by product id and opens a byte port to one of them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UsbCdcDevices
{
    public static class UsbCdcBus
    {
        private static readonly List<UsbCdcDevice> s_devices = new List<UsbCdcDevice>();

        public static void Plug(UsbCdcDevice device)
        {
            lock (s_devices)
            {
                if (!s_devices.Contains(device))
                    s_devices.Add(device);
            }
        }

        /// <summary>
        /// Takes the device off the bus; a port open to it reports the removal.
        /// </summary>
        public static void Unplug(UsbCdcDevice device)
        {
            lock (s_devices)
            {
                s_devices.Remove(device);
            }
            device.Detach();
        }

        public static IList<long> FindDevices(int productId)
        {
            lock (s_devices)
            {
                return s_devices.Where(d => d.ProductId == productId).Select(d => d.Serial).ToList();
            }
        }

        /// <summary>
        /// Opens the port of the device with this product id and serial, or returns null when no such
        /// device is plugged in or its port is already open.
        /// </summary>
        public static UsbCdcPort Open(int productId, long serial)
        {
            UsbCdcDevice device;
            lock (s_devices)
            {
                device = s_devices.FirstOrDefault(d => d.ProductId == productId && d.Serial == serial);
            }
            return device?.Attach();
        }
    }

    /// <summary>
    /// The host end of an open port: Write hands bytes to the device, Received brings its bytes back.
    /// </summary>
    public sealed class UsbCdcPort
    {
        private readonly UsbCdcDevice m_device;

        internal UsbCdcPort(UsbCdcDevice device)
        {
            m_device = device;
        }

        public event Action<byte[]> Received = _ => { };

        public event Action Removed = () => { };

        public bool IsOpen { get; private set; } = true;

        public void Write(byte[] data)
        {
            if (!IsOpen)
                throw new InvalidOperationException("The port is closed.");
            m_device.Receive(data);
        }

        public void Close()
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            m_device.Release(this);
        }

        internal void Deliver(byte[] data)
        {
            if (IsOpen)
                Received(data);
        }

        internal void Remove()
        {
            if (!IsOpen)
                return;
            IsOpen = false;
            Removed();
        }
    }
}
