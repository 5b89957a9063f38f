/*
 * Reads the parameters of a device message one after the other from its bytes.
 */
using System.IO;

namespace ZALNERO.Common.StandardCommunication
{
    public class Parameters
    {
        private readonly BinaryReader reader;

        public Parameters(byte[] data)
        {
            reader = new BinaryReader(new MemoryStream(data));
        }

        public byte ReadByte() => reader.ReadByte();

        public ushort ReadUInt16() => reader.ReadUInt16();

        public float ReadSingle() => reader.ReadSingle();

        /// <summary>
        /// One byte; any value other than 0 is true.
        /// </summary>
        public bool ReadBoolean() => reader.ReadByte() != 0;
    }
}
