/*
 * Command and event layer of a device driver on top of a standard communication link. Commands
 * and events are the driver's own 16-bit enums. A command's parameters are packed in order, little
 * endian: byte and bool as one byte, short and ushort as two, int, uint and float as four, double
 * as eight, and a byte array as its bytes. Device events are handed to the receiver set for their
 * code as Parameters. Connecting raises ConnectionEstablished once the link is open; disconnecting
 * raises Disconnecting while the link can still carry commands.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ZALNERO.Common.StandardCommunication;

namespace ZALNERO.Common.CommunicationTools
{
    public class CommunicationHelper : ICommunicationTrace
    {
        private readonly ushort address;
        private readonly Dictionary<ushort, Action<Parameters>> eventReceivers = new Dictionary<ushort, Action<Parameters>>();

        public event Action ConnectionEstablished = () => { };
        public event Action Disconnecting = () => { };
        public event Action ConnectionLost = () => { };
        public event Action<ushort, byte[]> CommandSent = (command, data) => { };
        public event Action<ushort, byte[]> EventReceived = (code, data) => { };

        /// <param name="address">The unit on the link that the commands go to.</param>
        public CommunicationHelper(ushort address, IStandardCommunication communication)
        {
            this.address = address;
            Communication = communication;
            communication.EventReceived += OnEventReceived;
            communication.ConnectionLost += () => ConnectionLost();
        }

        public IStandardCommunication Communication { get; }

        public bool IsConnected => Communication.IsConnected;

        public bool Connect(long serial)
        {
            if (!Communication.Connect(serial))
                return false;
            ConnectionEstablished();
            return true;
        }

        public void Disconnect()
        {
            if (IsConnected)
                Disconnecting();
            Communication.Disconnect();
        }

        public void SendCommand(Enum command, params object[] parameters)
        {
            Send(command, Pack(parameters));
        }

        public byte[] SendCommandGetData(Enum command)
        {
            return Send(command, new byte[0]);
        }

        public void SendCommandSetData(Enum command, byte[] data)
        {
            Send(command, data);
        }

        /// <summary>
        /// Replaces the receiver for this event, if there was one.
        /// </summary>
        public void SetEventReceiver(Enum deviceEvent, Action<Parameters> receiver)
        {
            lock (eventReceivers)
                eventReceivers[Convert.ToUInt16(deviceEvent)] = receiver;
        }

        public void RemoveEventReceiver(Enum deviceEvent)
        {
            lock (eventReceivers)
                eventReceivers.Remove(Convert.ToUInt16(deviceEvent));
        }

        private byte[] Send(Enum command, byte[] data)
        {
            if (!IsConnected)
                throw new InvalidOperationException($"Cannot send {command}: the device is not connected.");
            ushort code = Convert.ToUInt16(command);
            CommandSent(code, data);
            return Communication.Transfer(address, code, data);
        }

        private void OnEventReceived(ushort code, byte[] data)
        {
            EventReceived(code, data);
            Action<Parameters> receiver;
            lock (eventReceivers)
                eventReceivers.TryGetValue(code, out receiver);
            receiver?.Invoke(new Parameters(data));
        }

        private static byte[] Pack(object[] parameters)
        {
            using (var stream = new MemoryStream())
            using (var writer = new BinaryWriter(stream))
            {
                foreach (object parameter in parameters)
                {
                    switch (parameter)
                    {
                        case byte[] bytes: writer.Write(bytes); break;
                        case byte value: writer.Write(value); break;
                        case bool value: writer.Write(value); break;
                        case short value: writer.Write(value); break;
                        case ushort value: writer.Write(value); break;
                        case int value: writer.Write(value); break;
                        case uint value: writer.Write(value); break;
                        case float value: writer.Write(value); break;
                        case double value: writer.Write(value); break;
                        default: throw new ArgumentException($"Parameters of type {parameter?.GetType().Name ?? "null"} cannot be sent.");
                    }
                }
                writer.Flush();
                return stream.ToArray();
            }
        }
    }
}
