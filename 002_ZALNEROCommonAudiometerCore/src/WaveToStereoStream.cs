/*
 * Reads a mono stream of 16-bit samples as stereo by writing each 2-byte sample twice, once per
 * channel. Every length and position is therefore doubled on the way out and halved on the way in.
 * Reads larger than 8192 bytes are split into chunks so each pass fits the internal buffer.
 * Writing is not supported.
 */
using System.IO;

namespace ZALNERO.Common.AudiometerCore {
    /// <summary>
    /// Converts from a mono stream to a stereo one. Due to
    /// restrictions from the hw driver (it requires the stream per double blocks), we must to limit the
    /// conversions to 8K blocks (4K in the mono)
    /// </summary>
    internal class WaveToStereoStream : Stream {
        private const int bufferSize = 4096;
        private const int doubleBufferSize = bufferSize * 2;
        private readonly byte[] internalBuffer = new byte[bufferSize];

        private Stream baseStream;

        public WaveToStereoStream(Stream baseStream) {
            this.baseStream = baseStream;
        }

        public Stream BaseStream {
            get { return baseStream; }
            set { baseStream = value; }
        }

        public override bool CanRead {
            get { return baseStream.CanRead; }
        }

        public override bool CanSeek {
            get { return baseStream.CanSeek; }
        }

        public override bool CanWrite {
            get { return false; }
        }

        public override void Flush() {
            baseStream.Flush();
        }

        public override long Length {
            get { return baseStream.Length * 2; }
        }

        public override long Position {
            get { return baseStream.Position * 2; }
            // Odd values are rounded down: setting 5 moves the source to 2, which reads back as 4.
            set { baseStream.Position = value / 2; }
        }

        public override int Read(byte[] buffer, int offset, int count) {
            // Splits the request into chunks of at most 8192 bytes through recursive calls; if the
            // source runs out, it returns the bytes delivered so far.
            if (count > doubleBufferSize) {
                int rem = count;
                int pos = offset;
                do {
                    int size = rem < doubleBufferSize ? rem : doubleBufferSize;
                    int read = Read(buffer, pos, size);
                    if (read == 0) {
                        return count - rem;
                    }
                    pos += read;
                    rem -= read;
                } while (rem > 0);
                return count;
            }

            // Each pass asks the source for half the requested count: 8192 requested gives 4096
            // mono bytes, which is 2048 samples, expanded back to 8192. The request is rounded
            // down to whole samples, so only whole stereo samples (4 bytes) are returned.
            var requestedSize = (count / 2) & ~1;
            int bytedRead = baseStream.Read(internalBuffer, 0, requestedSize);
            bytedRead &= ~1;
            int index = offset;
            // The two bytes of each sample are copied once for each channel.
            for (int i = 0; i < bytedRead; i = i + 2) {
                buffer[index++] = internalBuffer[i];
                buffer[index++] = internalBuffer[i + 1];
                buffer[index++] = internalBuffer[i];
                buffer[index++] = internalBuffer[i + 1];
            }

            return bytedRead * 2;
        }

        public override long Seek(long offset, SeekOrigin origin) {
            // The offset is halved for the source, and the resulting source position is doubled.
            return baseStream.Seek(offset / 2, origin) * 2;
        }

        public override void SetLength(long value) {
            baseStream.SetLength(value / 2);
        }

        public override void Write(byte[] buffer, int offset, int count) {
            throw new System.NotSupportedException();
        }
    }
}
