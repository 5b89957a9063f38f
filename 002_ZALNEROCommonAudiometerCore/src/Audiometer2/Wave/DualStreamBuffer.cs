/*
 * Double-buffers an audio stream. Two SingleStreamBuffers are filled through readAction, and Read
 * copies consecutive chunks of the caller's buffer length out of the active one, switching to the
 * other when the active one is used up. Start and Stop reset the state under a lock, and
 * ReadIfEmpty refills both buffers and signals WaitForBuffersRead.
 */
namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal class DualStreamBuffer
    {
        private readonly int bufferSize;
        private readonly SingleStreamBuffer buffer1;
        private readonly SingleStreamBuffer buffer2;
        private readonly ManualResetEvent stoppedEvent = new ManualResetEvent(false);
        private readonly ManualResetEvent buffersReadEvent = new ManualResetEvent(false);

        private SingleStreamBuffer actualBuffer;
        private int bufferLength;
        private readonly BufferEnumerator bufferEnumerator;

        public DualStreamBuffer(bool forceSmallBufferSize, Action<byte[], int> readAction)
        {
            // Each buffer holds 64 KiB on Windows CE or when forced, and 1 MiB otherwise.
            bufferSize = Environment.OSVersion.Platform == PlatformID.WinCE || forceSmallBufferSize ? 1024*64 : 1024*1024;
            buffer1 = new SingleStreamBuffer(bufferSize, readAction);
            buffer2 = new SingleStreamBuffer(bufferSize, readAction);
            actualBuffer = buffer1;
            bufferEnumerator = new BufferEnumerator(ReadAll);
        }

        public bool IsEmpty
        {
            get
            {
                // True when either buffer is empty; the setter marks both.
                return buffer1.IsEmpty || buffer2.IsEmpty;
            }

            private set
            {
                buffer1.IsEmpty = value;
                buffer2.IsEmpty = value;
            }
        }

        public void Start()
        {
            lock (this)
            {
                // Both buffers are marked empty, and the chunk sequence restarts at offset 0 of
                // buffer1.
                IsEmpty = true;
                buffersReadEvent.Reset();
                bufferEnumerator.Create();
                actualBuffer = buffer1;
                stoppedEvent.Reset();
            }
        }

        public void Stop()
        {
            lock (this)
            {
                IsEmpty = false;
                buffersReadEvent.Reset();
                bufferEnumerator.Clear();
                stoppedEvent.Set();
            }
        }
        
        public void ReadIfEmpty()
        {
            // Refills only while not stopped, but sets the event either way, so WaitForBuffersRead
            // also returns after a stop.
            if (!stoppedEvent.WaitOne(0))
            {
                buffer1.ReadIfEmpty();
                buffer2.ReadIfEmpty();
            }

            buffersReadEvent.Set();
        }

        public void Read(byte[] buffer)
        {
            lock (this)
            {
                // A new caller buffer length restarts the chunk sequence at offset 0 of the current
                // actualBuffer.
                if (!bufferEnumerator.IsCreated || (bufferLength != buffer.Length))
                {
                    bufferLength = buffer.Length;
                    bufferEnumerator.Create();
                }

                bufferEnumerator.Read(buffer);
            }
        }

        /// <summary>
        /// Yields one copy action per chunk. With bufferSize 65536 and length 4096 there are 16
        /// copies, then a switch action at offset 65536 that continues at 4096 in the other buffer.
        /// If the length doesn't divide bufferSize (5000 stops at 65000), the loop breaks and
        /// "Buffer corrupted" is thrown.
        /// </summary>
        private IEnumerable<Action<byte[]>> ReadAll()
        {
            var location = 0;
            while (true)
            {
                var nextLocation = location + bufferLength;
                if (bufferSize >= nextLocation)
                {
                    // Copied so that the action, which BufferEnumerator.Read runs later, uses this
                    // chunk's offset and not the advanced location.
                    var bufferLocation = location;
                    yield return b => actualBuffer.Copy(bufferLocation, b, 0, bufferLength);
                    location = nextLocation;
                    continue;
                }

                if (bufferSize == location)
                {
                    yield return buffer =>
                    {
                        // The used buffer is reported as transferred before the switch, then the
                        // first chunk of the other buffer is copied.
                        actualBuffer.BufferTransferred();
                        actualBuffer = actualBuffer == buffer1 ? buffer2 : buffer1;
                        actualBuffer.Copy(0, buffer, 0, bufferLength);
                    };
                    location = bufferLength;
                    continue;
                }

                break;}

            throw new ArgumentException("Buffer corrupted");
        }

        public void WaitForBuffersRead()
        {
            // Waits at most 5 seconds for ReadIfEmpty to have run since Start or Stop last reset
            // the event.
            if (!buffersReadEvent.WaitOne(5000, false))
            {
                throw new TimeoutException();
            }
        }
    }
}
