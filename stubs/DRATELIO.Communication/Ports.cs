// Stand-in for the maker's serial-port lookup (DRATELIO.Communication): a port provider finds the
// COM port of a USB-serial bridge on the simulated UsbBus, or of a paired Bluetooth device in the
// simulated pairing list of BluetoothDeviceChecker.
using System;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Communication.Class;

namespace DRATELIO.Communication.Class
{
    public class ComPortInfo
    {
        public string Name { get; set; }
        public PortDeviceInfo DeviceInfo { get; set; }
    }

    public class PortDeviceInfo
    {
        public string Address { get; set; }
    }
}

namespace DRATELIO.Communication.Interfaces
{
    public interface IPortProvider : IDisposable
    {
        Task<ComPortInfo> GetComPortInfoAsync();
    }
}

namespace DRATELIO.Communication.Usb
{
    public class UsbPortProvider : Interfaces.IPortProvider
    {
        private readonly int m_vendorId;
        private readonly int m_productId;

        public UsbPortProvider(int vendorId, int productId)
        {
            m_vendorId = vendorId;
            m_productId = productId;
        }

        public Task<ComPortInfo> GetComPortInfoAsync()
        {
            var device = UsbBus.Devices.FirstOrDefault(d => d.VendorId == m_vendorId && d.Info.ProductId == m_productId && d.PortName != null);
            return Task.FromResult(device == null ? null : new ComPortInfo { Name = device.PortName, DeviceInfo = new PortDeviceInfo { Address = device.Info.SerialNumber } });
        }

        public void Dispose() { }
    }
}

namespace DRATELIO.Communication.Bluetooth
{
    public class BluetoothPortProvider : Interfaces.IPortProvider
    {
        private readonly string m_deviceName;

        public BluetoothPortProvider(string deviceName)
        {
            m_deviceName = deviceName;
        }

        public Task<ComPortInfo> GetComPortInfoAsync()
        {
            var pairing = BluetoothDeviceChecker.Find(m_deviceName);
            return Task.FromResult(pairing == null ? null : new ComPortInfo { Name = pairing.Item2, DeviceInfo = new PortDeviceInfo { Address = pairing.Item1 } });
        }

        public void Dispose() { }
    }

    /// <summary>
    /// The simulated pairing list of this machine: device name to (address, COM port). Nothing is
    /// paired until a test or example pairs a device.
    /// </summary>
    public static class BluetoothDeviceChecker
    {
        private static readonly System.Collections.Concurrent.ConcurrentDictionary<string, Tuple<string, string>> m_paired =
            new System.Collections.Concurrent.ConcurrentDictionary<string, Tuple<string, string>>();

        public static bool IsDevicePaired(string deviceName) => deviceName != null && m_paired.ContainsKey(deviceName);

        public static void Pair(string deviceName, string address, string portName) => m_paired[deviceName] = Tuple.Create(address, portName);

        public static void Unpair(string deviceName) => m_paired.TryRemove(deviceName, out _);

        internal static Tuple<string, string> Find(string deviceName) =>
            deviceName != null && m_paired.TryGetValue(deviceName, out var pairing) ? pairing : null;
    }
}
