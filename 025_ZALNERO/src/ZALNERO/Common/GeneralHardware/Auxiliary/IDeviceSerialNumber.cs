/*
 * Exposes a device serial number as read-only, with a separate method to set it.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public interface IDeviceSerialNumber
    {
        string SerialNumber { get; }

        void SetSerialNumber(string serialNumber);
    }
}
