/*
 * One fixed-size block of wave data. When it is marked empty, ReadIfEmpty fills the whole block
 * through the read action; Copy hands out parts of it, and BufferTransferred marks it empty again
 * once all of it has been handed out.
 */
using System;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave
{
    internal class SingleStreamBuffer
    {
        private readonly byte[] data;
        private readonly Action<byte[], int> readAction;

        public SingleStreamBuffer(int size, Action<byte[], int> readAction)
        {
            data = new byte[size];
            this.readAction = readAction;
        }

        public bool IsEmpty { get; set; }

        public void ReadIfEmpty()
        {
            if (!IsEmpty)
            {
                return;
            }

            readAction(data, data.Length);
            IsEmpty = false;
        }

        public void Copy(int sourceIndex, byte[] destination, int destinationIndex, int length)
        {
            Array.Copy(data, sourceIndex, destination, destinationIndex, length);
        }

        public void BufferTransferred()
        {
            IsEmpty = true;
        }
    }
}
