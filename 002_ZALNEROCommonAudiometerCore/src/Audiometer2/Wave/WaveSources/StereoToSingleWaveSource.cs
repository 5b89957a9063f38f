/*
 * Extracts one channel from interleaved 16-bit stereo PCM: the right channel for WaveRight and the
 * left otherwise. The constructor reads past the offset bytes once, so every later 4-byte frame
 * starts with the wanted 2-byte sample. Read keeps those two bytes and drops the other two.
 */
using System.IO;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.StreamTools;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave.WaveSources
{
    internal class StereoToSingleWaveSource : IWaveSource
    {
        private readonly Stream dataStream;
        private byte[] buffer;
        private readonly int offset;

        public StereoToSingleWaveSource(SignalType signalType, Stream dataStream)
        {
            this.dataStream = dataStream;
            offset = signalType == SignalType.WaveRight ? 2 : 0;
            dataStream.Read((long)offset);
        }

        public int RemainingSamples
        {
            get
            {
                // Adds back the skipped offset so the count matches the frames in the whole
                // stream: 3998 bytes left after a 2-byte skip gives (3998 + 2) / 4 = 1000.
                return (dataStream.RemainingBytes() + offset) / 4;
            }
        }

        public int Read(short[] destination)
        {
            if (dataStream == null)
                return 0;

            int destinationCount = destination.Length * 4;
            ArrayHelper.EnsureSize(ref buffer, destinationCount);

            // Adding 2 counts a trailing half frame that still holds the wanted sample: 10 bytes
            // read gives (10 + 2) / 4 = 3 samples.
            int samplesRead = ((dataStream.SafeRead(buffer, 0, destinationCount) ?? 0) + 2) / 4;
            if (samplesRead == 0)
                return 0;

            int destinationPointer = 0;
            int bufferPointer = 0;
            while (destinationPointer < samplesRead)
            {
                int lowByte = buffer[bufferPointer++];
                int highByte = buffer[bufferPointer++];
                short value = (short)(lowByte | highByte << 8);
                destination[destinationPointer] = value;
                bufferPointer++;
                bufferPointer++;
                destinationPointer++;
            }

            return samplesRead;
        }
    }
}
