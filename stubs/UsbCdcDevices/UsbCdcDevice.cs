// Stand-in for the firmware side of a USB CDC device: it reads the frames the host writes to its port
// and writes replies and events back. A frame is: kind (1 byte), code (ushort), payload length
// (ushort), payload; numbers are little endian. Kinds: 1 command, 2 reply, 3 event, 4 refused.
using System;
using System.IO;

namespace UsbCdcDevices
{
    public abstract class UsbCdcDevice
    {
        public const byte CommandFrame = 1;
        public const byte ReplyFrame = 2;
        public const byte EventFrame = 3;
        public const byte RefusedFrame = 4;

        private UsbCdcPort m_port;

        protected UsbCdcDevice(int productId, long serial)
        {
            ProductId = productId;
            Serial = serial;
        }

        public int ProductId { get; }

        public long Serial { get; }

        public bool IsOpen => m_port != null;

        internal UsbCdcPort Attach()
        {
            lock (this)
            {
                if (m_port != null)
                    return null;
                m_port = new UsbCdcPort(this);
                return m_port;
            }
        }

        internal void Release(UsbCdcPort port)
        {
            lock (this)
            {
                if (m_port == port)
                    m_port = null;
            }
            OnClosed();
        }

        internal void Detach()
        {
            var port = m_port;
            m_port = null;
            port?.Remove();
        }

        internal void Receive(byte[] frame)
        {
            var reader = new BinaryReader(new MemoryStream(frame));
            byte kind = reader.ReadByte();
            ushort code = reader.ReadUInt16();
            byte[] payload = reader.ReadBytes(reader.ReadUInt16());
            if (kind != CommandFrame)
                return;

            byte[] reply;
            try
            {
                var parameters = new BinaryReader(new MemoryStream(payload));
                reply = OnCommand(code, parameters);
                // Like the firmware, a command whose parameters are longer than it takes is refused.
                if (parameters.BaseStream.Position != payload.Length)
                    throw new ArgumentException($"Command 0x{code:X4} takes fewer parameter bytes.");
            }
            catch (Exception exception) when (exception is EndOfStreamException || exception is NotSupportedException || exception is ArgumentException)
            {
                Write(RefusedFrame, code, new byte[0]);
                return;
            }
            Write(ReplyFrame, code, reply ?? new byte[0]);
            OnReplied(code);
        }

        /// <summary>
        /// Answers one command from the device's state; returns the reply payload (null for none).
        /// Throws NotSupportedException for a code the device does not know.
        /// </summary>
        protected abstract byte[] OnCommand(ushort code, BinaryReader parameters);

        /// <summary>
        /// Runs after the reply to a command went out, so events that the command causes follow it.
        /// </summary>
        protected virtual void OnReplied(ushort code)
        {
        }

        protected virtual void OnClosed()
        {
        }

        protected void SendEvent(ushort code, byte[] payload)
        {
            Write(EventFrame, code, payload);
        }

        private void Write(byte kind, ushort code, byte[] payload)
        {
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            writer.Write(kind);
            writer.Write(code);
            writer.Write((ushort)payload.Length);
            writer.Write(payload);
            m_port?.Deliver(stream.ToArray());
        }
    }
}
