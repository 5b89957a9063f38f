/*
 * Stream reads that tolerate a missing stream.
 */
using System;
using System.IO;

namespace ZALNERO.Common.CommonTools.StreamTools
{
    public static class StreamExtentions
    {
        public static int RemainingBytes(this Stream stream)
        {
            return (int)Math.Min(stream.Length - stream.Position, int.MaxValue);
        }

        /// <summary>
        /// Skips count bytes by reading them.
        /// </summary>
        public static void Read(this Stream stream, long count)
        {
            stream.ReadAtLeast(new byte[count], (int)count, false);
        }

        /// <summary>
        /// Reads until count bytes are read or the stream ends. Answers null when there is no
        /// stream or it was already closed.
        /// </summary>
        public static int? SafeRead(this Stream stream, byte[] buffer, int offset, int count)
        {
            if (stream == null)
                return null;
            try
            {
                return stream.ReadAtLeast(buffer.AsSpan(offset, count), count, false);
            }
            catch (ObjectDisposedException)
            {
                return null;
            }
        }
    }
}
