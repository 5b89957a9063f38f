/*
 * Selects the monitor and talk-forward sound devices by name, and each has its own change event
 * carrying the new device name.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public delegate void DeviceChangedDelegate(string newDevice);

    public interface ISoundDeviceSetup
    {
        string MonitorDevice { get; set; }

        string TalkForwardDevice { get; set; }

        event DeviceChangedDelegate MonitorDeviceChanged;

        event DeviceChangedDelegate TalkForwardDeviceChanged;
    }
}
