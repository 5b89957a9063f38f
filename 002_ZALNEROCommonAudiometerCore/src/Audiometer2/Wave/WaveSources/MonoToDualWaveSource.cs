/*
 * Turns a stream of 16-bit little-endian mono PCM into interleaved two-channel samples by writing
 * every mono sample into two consecutive destination slots.
 */
using System.IO;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.StreamTools;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave.WaveSources
{
    internal class MonoToDualWaveSource : IWaveSource
    {
        private readonly Stream dataStream;
        private byte[] buffer;

        public MonoToDualWaveSource(Stream dataStream)
        {
            this.dataStream = dataStream;
        }

        public int RemainingSamples
        {
            get
            {
                // Counts the mono samples left; each one becomes two output shorts.
                return dataStream.RemainingBytes() / 2;
            }
        }

        /// <summary>
        /// Returns the number of shorts written, or 0 when there is no stream or no data. Reading
        /// destination.Length bytes gives half as many mono samples, and each is written twice, so
        /// 8 bytes read fill 8 shorts.
        /// </summary>
        public int Read(short[] destination)
        {
            if (dataStream == null)
                return 0;

            int destinationCount = destination.Length;
            ArrayHelper.EnsureSize(ref buffer, destinationCount);

            int bytesRead = dataStream.SafeRead(buffer, 0, destinationCount) ?? 0;
            if (bytesRead == 0)
                return 0;

            int destinationPointer = 0;
            int bufferPointer = 0;
            while (destinationPointer < bytesRead)
            {
                int lowByte = buffer[bufferPointer++];
                int highByte = buffer[bufferPointer++];
                short value = (short)(lowByte | highByte << 8);
                destination[destinationPointer++] = value;
                destination[destinationPointer++] = value;
            }

            return bytesRead;
        }
    }
}
