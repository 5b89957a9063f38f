// Stand-in for the maker's USB plug detector (DRATELIO.Communication.Class.UsbDetector). It watches
// the simulated UsbBus for devices of the given vendor ids and reports plug and unplug through
// Plugged; Detect and DetectAll report the devices already attached.
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Communication.Enums;

namespace DRATELIO.Communication.Class
{
    public class UsbDeviceInfo
    {
        public int ProductId { get; set; }
        public string SerialNumber { get; set; }
    }

    public class UsbDetector : IDisposable
    {
        private readonly HashSet<int> m_vendorIds;
        private bool m_disposed;

        public UsbDetector(IEnumerable<int> vendorIds)
        {
            m_vendorIds = new HashSet<int>(vendorIds ?? Enumerable.Empty<int>());
            UsbBus.Register(this);
        }

        public event Action<PlugEnum, UsbDeviceInfo> Plugged;

        public void Detect(int productId)
        {
            foreach (var device in UsbBus.Devices.Where(d => d.Info.ProductId == productId))
            {
                Report(PlugEnum.Plug, device);
            }
        }

        public void DetectAll()
        {
            foreach (var device in UsbBus.Devices)
            {
                Report(PlugEnum.Plug, device);
            }
        }

        internal void Report(PlugEnum direction, UsbBus.AttachedDevice device)
        {
            if (!m_disposed && m_vendorIds.Contains(device.VendorId))
            {
                Plugged?.Invoke(direction, device.Info);
            }
        }

        public void Dispose()
        {
            m_disposed = true;
            UsbBus.Unregister(this);
        }
    }
}
