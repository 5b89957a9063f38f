/*
 * The USB CDC link to the maker's devices of one product id. It lists the attached devices by serial,
 * opens the port of one, and exchanges frames with it: a command goes out as kind 1, code, length and
 * payload, and the call waits for the device's reply with the same code (kind 2) or its refusal
 * (kind 4). Frames of kind 3 are device events and are handed to EventReceived. Removing the device
 * raises ConnectionLost.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using UsbCdcDevices;
using ZALNERO.Common.StandardCommunication;

namespace SELDAVEX.Common.CDCCommunication
{
    public class CdcStandardCommunication : IStandardCommunication
    {
        private const byte CommandFrame = 1;
        private const byte ReplyFrame = 2;
        private const byte EventFrame = 3;
        private const byte RefusedFrame = 4;

        /// <summary>
        /// How long a command waits for its reply, in milliseconds.
        /// </summary>
        private const int ReplyTimeout = 2000;

        private readonly object m_sendLock = new object();
        private UsbCdcPort m_port;
        private PendingReply m_pending;

        public CdcStandardCommunication(int productId)
        {
            ProductId = productId;
        }

        public event Action<ushort, byte[]> EventReceived = (code, payload) => { };

        public event Action ConnectionLost = () => { };

        public int ProductId { get; }

        public long Serial { get; private set; }

        public bool IsConnected => m_port?.IsOpen ?? false;

        public IList<long> FindDevices() => UsbCdcBus.FindDevices(ProductId);

        public bool Connect(long serial)
        {
            if (IsConnected)
                Disconnect();

            var port = UsbCdcBus.Open(ProductId, serial);
            if (port == null)
                return false;

            port.Received += OnReceived;
            port.Removed += OnRemoved;
            m_port = port;
            Serial = serial;
            return true;
        }

        public void Disconnect()
        {
            var port = m_port;
            m_port = null;
            if (port == null)
                return;
            port.Received -= OnReceived;
            port.Removed -= OnRemoved;
            port.Close();
        }

        /// <summary>
        /// Sends one command and returns the payload of the device's reply. A CDC link carries one
        /// device, so every address reaches it.
        /// </summary>
        public byte[] Transfer(ushort address, ushort code, byte[] payload)
        {
            lock (m_sendLock)
            {
                var port = m_port;
                if (port == null || !port.IsOpen)
                    throw new IOException("The device is not connected.");

                // An event handler may send a command of its own while this one waits, so the
                // waiting reply is kept per call and restored afterwards.
                var pending = new PendingReply(code);
                var outer = m_pending;
                m_pending = pending;
                try
                {
                    var stream = new MemoryStream();
                    var writer = new BinaryWriter(stream);
                    writer.Write(CommandFrame);
                    writer.Write(code);
                    writer.Write((ushort)payload.Length);
                    writer.Write(payload);
                    port.Write(stream.ToArray());

                    if (!pending.Done.Wait(ReplyTimeout))
                        throw new TimeoutException($"The device did not answer command 0x{code:X4}.");
                    if (pending.Refused)
                        throw new InvalidOperationException($"The device refused command 0x{code:X4}.");
                    return pending.Payload;
                }
                finally
                {
                    m_pending = outer;
                }
            }
        }

        private void OnReceived(byte[] frame)
        {
            var reader = new BinaryReader(new MemoryStream(frame));
            byte kind = reader.ReadByte();
            ushort code = reader.ReadUInt16();
            byte[] payload = reader.ReadBytes(reader.ReadUInt16());

            if (kind == EventFrame)
            {
                EventReceived(code, payload);
                return;
            }

            var pending = m_pending;
            if (pending == null || pending.Code != code || (kind != ReplyFrame && kind != RefusedFrame))
                return;
            pending.Refused = kind == RefusedFrame;
            pending.Payload = payload;
            pending.Done.Set();
        }

        private void OnRemoved()
        {
            Disconnect();
            ConnectionLost();
        }

        private class PendingReply
        {
            public PendingReply(ushort code)
            {
                Code = code;
            }

            public ushort Code { get; }
            public ManualResetEventSlim Done { get; } = new ManualResetEventSlim();
            public bool Refused { get; set; }
            public byte[] Payload { get; set; }
        }
    }
}
