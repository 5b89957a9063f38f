/*
 * Copies 16-bit PCM bytes from a stream straight into the destination array without reshaping
 * them, so whatever channel interleaving the stream has is kept.
 */
using System.IO;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.CommonTools.StreamTools;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave.WaveSources
{
    internal class PassThroughWaveSource : IWaveSource
    {
        private readonly Stream dataStream;
        private readonly int channelCount;
        private byte[] buffer;

        public PassThroughWaveSource(Stream dataStream, int channelCount)
        {
            this.dataStream = dataStream;
            this.channelCount = channelCount;
        }

        public int RemainingSamples
        {
            get
            {
                // Counts frames, not shorts: 4000 bytes left with channelCount 2 gives 4000 / 2 /
                // 2 = 1000.
                return dataStream.RemainingBytes() / channelCount / 2;
            }
        }

        /// <summary>
        /// Reads two bytes for each destination slot and returns how many shorts were filled; 1000
        /// bytes read into a 512-short array returns 500.
        /// </summary>
        public int Read(short[] destination)
        {
            int destinationCount = destination.Length * 2;
            ArrayHelper.EnsureSize(ref buffer, destinationCount);

            int bytesRead = dataStream.SafeRead(buffer, 0, destinationCount) ?? 0;
            if (bytesRead == 0)
                return 0;

            MarshalHelper.Copy(destination, buffer, bytesRead);
            return bytesRead / 2;
        }
    }
}
