/*
 * The link to one kind of device (a USB CDC link, for example): it finds the attached devices,
 * opens one by serial number, carries a command with its data to the device and brings back the
 * reply data, and reports the events the device sends on its own and a lost connection.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.StandardCommunication
{
    public interface IStandardCommunication
    {
        /// <summary>
        /// Serial numbers of the attached devices.
        /// </summary>
        IList<long> FindDevices();

        /// <summary>
        /// Serial number of the connected device.
        /// </summary>
        long Serial { get; }

        bool IsConnected { get; }

        bool Connect(long serial);

        void Disconnect();

        /// <summary>
        /// Sends command with its parameter bytes to the unit at address and answers the reply
        /// bytes (empty when the command returns none).
        /// </summary>
        byte[] Transfer(ushort address, ushort command, byte[] data);

        /// <summary>
        /// An event code with its parameter bytes, sent by the device.
        /// </summary>
        event Action<ushort, byte[]> EventReceived;

        event Action ConnectionLost;
    }
}
