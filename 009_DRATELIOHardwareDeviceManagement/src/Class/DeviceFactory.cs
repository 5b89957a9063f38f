/*
 * Creates the device object for a device type. All devices share the manager's USB detector; a type
 * without a device class here gets the NullDevice.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Communication.Class;
using DRATELIO.Hardware.DeviceManagement.Devices;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.Hardware.DeviceManagement.Class
{
    internal static class DeviceFactory
    {
        internal static IDevice Create(DeviceEnum deviceType, UsbDetector usbDetector)
        {
            switch (deviceType)
            {
                case DeviceEnum.AVANT:
                    return new Devices.PilotTest.Device(usbDetector);
                case DeviceEnum.ASP:
                    return new Devices.MA28.Device(usbDetector);
                case DeviceEnum.Paris:
                    return new Devices.MA42.Device(usbDetector);
                case DeviceEnum.ER36:
                    return new Devices.EroScan.Device(usbDetector);
                case DeviceEnum.Rome:
                    return new Devices.touchTymp.Device(usbDetector);
                case DeviceEnum.EasyTymp:
                    return new Devices.easyTymp.Device(usbDetector);
                default:
                    return NullDevice.Instance;
            }
        }
    }
}
