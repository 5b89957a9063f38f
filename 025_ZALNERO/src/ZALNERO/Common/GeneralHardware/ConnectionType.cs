/*
 * How the hardware is reached: simulated, wired, wireless or offline.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum ConnectionType
    {
        Simulation = 0,
        Wired = 1,
        Wireless = 2,

        Offline = 3,

        // Names used by the audiometer core and the device drivers.
        None = Offline,
        Usb = Wired,
    }
}
