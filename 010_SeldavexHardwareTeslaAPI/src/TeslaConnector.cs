/*
 * Entry point of the device API: lists the serials of the attached devices and opens one of them.
 */
using System.Linq;
using SELDAVEX.Common.CDCCommunication;

namespace Seldavex.Hardware.TeslaAPI
{
    public class TeslaConnector
    {
        public const int ProductId = 0xD001;

        public long[] FindDevices()
        {
            return new CdcStandardCommunication(ProductId).FindDevices().ToArray();
        }

        /// <summary>
        /// Returns the opened device, or null when no device with this serial can be opened.
        /// </summary>
        public TeslaDevice ConnectToDevice(long id)
        {
            var communication = new CdcStandardCommunication(ProductId);
            return communication.Connect(id) ? new TeslaDevice(communication) : null;
        }
    }
}
