/*
 * Reports how the device is powered as a PowerStatus, and raises PowerStatusChanged with the new
 * value.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public enum PowerStatus
    {
        /// <summary>
        /// Undefined is the first member, so it is 0 and the default.
        /// </summary>
        Undefined,
        PowerCord,
        Battery,
        Usb
    }

    public delegate void PowerStatusChangedDelegate(PowerStatus powerStatus);

    public interface IPower
    {
        event PowerStatusChangedDelegate PowerStatusChanged;

        PowerStatus PowerStatus { get; }

    }
}
