/*
 * Creates device wrappers through one TeslaConnector. It lists the available device ids and
 * connects by id, returning null when the connector yields no device.
 */
using Seldavex.Hardware.TeslaAPI;
using Seldavex.Hardware.TeslaAPI.Events;
using Dratelio.Platform.DD65.Interfaces;

namespace Dratelio.Platform.DD65.Class
{
    public class DD65Factory : IDeviceFactory
    {
        private readonly TeslaConnector m_teslaConnector = new TeslaConnector();

        /// <summary>
        /// Connect to the device with the given id and return the device that represents it, or null when connection wasnt successfull
        /// </summary>
        /// <param name="id">The device identifier</param>
        /// <returns></returns>
        public IDevice ConnectToDevice(long id)
        {
            var teslaDevice = m_teslaConnector.ConnectToDevice(id);
            if (teslaDevice == null)
            {
                return null;
            }

            // Each call creates a new wrapper, and with it a new dispatcher, so commands are
            // queued per wrapper.
            return new DD65DeviceWrapper(teslaDevice);
        }

        /// <summary>
        /// Finds the connected mediators and return the ids
        /// </summary>
        public long[] GetConnectedDevicesIds()
        {
            return m_teslaConnector.FindDevices();
        }
    }
}
