/*
 * Lists ids of attached devices and opens an IDevice for one id.
 */
namespace Dratelio.Platform.DD65.Interfaces
{
    public interface IDeviceFactory
    {
        IDevice ConnectToDevice(long id);

        long[] GetConnectedDevicesIds();
    }
}
