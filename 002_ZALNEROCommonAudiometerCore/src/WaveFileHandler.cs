/*
 * Streams a wave source to the sound hardware. The hardware pulls audio through the GetWaveData
 * callback, while a dedicated read thread keeps two fixed-size buffers filled from the source
 * stream. GetWaveData drains one buffer, switches to the other, zeroes the drained one and signals
 * the read thread to refill it, so both sides share the buffer flags, positions and events.
 * LoadWaveFile or LoadWaveStream should follow StartThreads so the initial fill can complete, and
 * Start then hooks the callback and runs the hardware. Cue points and the end of a non-looping
 * stream are reported on a service queue thread, so their handlers never run on the hardware
 * callback.
 */
#region using

using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZALNERO.Common.AudiometerCore.Properties;
using ZALNERO.Common.CommonTools.EventTools;
using ZALNERO.Common.CommonTools.MarshalTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.Logic.Tools;
using ZALNERO.Common.Logic.Tools.IO;

#endregion

namespace ZALNERO.Common.AudiometerCore {
    internal class WaveFileHandler : IDisposable {
        private readonly IWaveFileControl waveFileControl;
        /// <summary>
        /// Starts signaled so the read thread's first wait succeeds. GetWaveData sets it after each
        /// buffer switch, and StopThreads sets it to wake the thread for exit.
        /// </summary>
        private readonly AutoResetEvent bufferEmptyEvent = new AutoResetEvent(true);

        /// <summary>
        /// Set by the read thread once the empty buffers are filled; ActivateWaveBufferThread waits
        /// on it.
        /// </summary>
        private readonly ManualResetEvent buffersReadEvent = new ManualResetEvent(false);
        /// <summary>
        /// Channels currently using playback; the hardware stops only when this list becomes empty.
        /// </summary>
        private readonly List<IHardwareChannel> users = new List<IHardwareChannel>();

        private readonly object playingLock = new object();
        private readonly ActionThread serviceQueue = new ActionThread("Wave file service Thread");
        /// <summary>
        /// Set by the read thread on each loop while playingSound is false; SetWaveReaderIdle waits
        /// on it to know the thread has stopped touching the buffers.
        /// </summary>
        private readonly ManualResetEvent waveBufferThreadIdle = new ManualResetEvent(false);

        private bool waveFileAtTheEnd;

        private bool endingWaveStream;
        /// <summary>
        /// Bytes consumed from actualWaveStream so far; ReadSingleBuffer compares it with the
        /// stream length to detect the last block.
        /// </summary>
        private long actualStreamLocation;
        /// <summary>
        /// Bytes handed to the hardware since loading, used for cue points and end detection; reset
        /// to 0 when the end is reached.
        /// </summary>
        private long bytesSend;
        private volatile bool exitThread;
        private bool playingSound;

        private Stream actualWaveStream;
        private bool waveRepeated;

        private byte[] streamBuffer1;
        private byte[] streamBuffer2;
        private byte[] actualStreamBuffer;
        private int actualBufferLocation;
        private readonly int bufferSize;
        private Thread readThread;

        /// <summary>
        /// Byte count after which playback counts as finished: the stream length, or long.MaxValue
        /// when looping so it is never reached.
        /// </summary>
        private long bufferLengthBeforeEnd;
        private readonly Audiometer parent;
        private WaveFileReader waveReader;
        /// <summary>
        /// Key is a byte offset into the output; value is the cue's position in the list given to
        /// SetWaveFileStatingPoints.
        /// </summary>
        private SortedList<int, int> startingPoints;
        private Action<int> nextStartingPointReached;

        /// <summary>
        /// True when the buffer's contents have been played and it waits for a refill by the read
        /// thread.
        /// </summary>
        private volatile bool buffer1Empty = true;
        private volatile bool buffer2Empty = true;

        /// <summary>
        /// Buffer size is 64 KB on Windows CE and 1 MB elsewhere; both halves of the double buffer
        /// use it.
        /// </summary>
        public WaveFileHandler(Audiometer parent, IHardwareControl hardwareControl) {
            if (Environment.OSVersion.Platform == PlatformID.WinCE) {
                bufferSize = 1024 * 64;
            } else {
                bufferSize = 1024 * 1024;
            }
            this.parent = parent;
            this.waveFileControl = hardwareControl.GetControlInterface<IWaveFileControl>();
            AutoDispose.Add(this);
        }

        public event WaveFileAtEndDelegate WaveFileAtEnd = () => { };

        /// <summary>
        /// Parses the file and plays its data chunk with the channel count from its header; a null
        /// name loads an empty stereo stream. The previous reader is disposed only after the new
        /// stream is loaded. Cue points are cleared, so SetWaveFileStatingPoints must be called
        /// after loading.
        /// </summary>
        public void LoadWaveFile(string fileName, bool repeated) {
            WaveFileReader reader;
            if (fileName != null) {
                reader = new WaveFileReader(fileName);
                try {
                    reader.Read();
                } catch {
                    reader.Dispose();
                    throw;
                }
                LoadWaveStream(reader.DataStream, repeated, reader.Format.Channels);
            } else {
                reader = null;
                LoadWaveStream(new MemoryStream(), repeated, 2);
            }
            if (waveReader != null) {
                waveReader.Dispose();
            }
            waveReader = reader;
            startingPoints = null;
        }

        /// <summary>
        /// Treats the data as already stereo, since two channels are passed.
        /// </summary>
        public void LoadWaveStream(Stream dataStream, bool repeated) {
            LoadWaveStream(dataStream, repeated, 2);
            startingPoints = null;
        }

        /// <summary>
        /// Example: offsets {48000, 9600} become keys 9600→1 and 48000→0, so callbacks fire in byte
        /// order but report each cue's original index. Duplicate offsets make ToDictionary throw.
        /// </summary>
        public void SetWaveFileStatingPoints(IEnumerable<int> indexes, Action<int> nextReached) {
            startingPoints = new SortedList<int, int>(indexes.Select((i, index) => new KeyValuePair<int, int>(i, index)).ToDictionary(pair => pair.Key, pair => pair.Value));
            nextStartingPointReached = nextReached;
        }

        public void StopWave() {
            lock (this) {
                waveFileControl.Stop();
                Running = false;

                // Blocks until the read thread is idle before the stream and counters are touched.
                SetWaveReaderIdle();
                // Looping streams and a handler with no stream keep their state; only a finished
                // one-shot stream goes on below.
                if (waveRepeated || actualWaveStream == null) {
                    return;
                }
                // Tells the parent the wave ended, then rewinds the stream to 0 and clears the end
                // flags and position counters.
                parent.WaveFileEnded();
                // Actualizar el estado del stream de lectura
                actualWaveStream.Position = 0;
                waveFileAtTheEnd = false;
                endingWaveStream = false;
                buffer1Empty = true;
                buffer2Empty = true;
                actualStreamBuffer = streamBuffer1;
                exitThread = false;
                actualStreamLocation = 0;
                actualBufferLocation = 0;
                bytesSend = 0;
                ActivateWaveBufferThread();
            }
        }

        public void Pause() {
            // While the parent plays waves automatically, pause requests are ignored.
            if (parent.AutomaticPlayWave) return;

            waveFileControl.Pause();
            Running = false;
        }

        public void Stop() {
            // Drops every user at once, unlike Stop(user), which stops only when the last one
            // leaves.
            users.Clear();
            waveFileControl.Stop();
            Running = false;
        }

        public double Gain {
            set {
                waveFileControl.Gain = value;
            }
        }

        public bool Running { get; private set; }

        public void Start(params HardwareChannel[] newUsers) {
            // Duplicates are ignored, so each channel needs a single Stop(user) call.
            foreach (var user in newUsers) {
                if (!users.Contains(user)) {
                    users.Add(user);
                }
            }

            // Only the first start installs the callback and starts the hardware; later calls just
            // register users.
            if (Running) return;
            waveFileControl.RequestSound = GetWaveData;
            Running = true;
            waveFileControl.Start();
        }

        public void Stop(IHardwareChannel user) {
            users.Remove(user);
            if (users.Count > 0) {
                // Si queda gente, no paramos.
                return;
            }

            waveFileControl.Stop();
            Running = false;
        }

        internal void StartThreads() {
            // Any running threads are stopped first, so calling this again restarts them. The new
            // read thread begins idle until a stream is loaded.
            lock (playingLock) {
                StopThreads();
                readThread = new Thread(ReadWaveBufferThread) { Name = "WaveFileHandler.ReadThread" };

                serviceQueue.StartThread();

                readThread.Priority = ThreadPriority.AboveNormal;
                playingSound = false;
                exitThread = false;
                readThread.Start();
            }
        }

        internal void StopThreads() {
            serviceQueue.StopThread();
            if (readThread == null) return;
            // Setting the event wakes the thread at once instead of after its 100 ms wait, so Join
            // returns promptly.
            exitThread = true;
            bufferEmptyEvent.Set();
            readThread.Join();
            readThread = null;
        }

        #region Private methods

        /// <summary>
        /// Marks the thread as playing and wakes it, then blocks until both buffers are filled,
        /// throwing TimeoutException after 5 seconds. With no read thread it returns at once and
        /// nothing is prefilled.
        /// </summary>
        private void ActivateWaveBufferThread() {
            if (readThread == null) return;
            lock (playingLock) {
                playingSound = true;
                buffersReadEvent.Reset();
                bufferEmptyEvent.Set();
                if (!buffersReadEvent.WaitOne(5000, false)) {
                    throw new TimeoutException();
                }
            }
        }

        /// <summary>
        /// Hardware pull callback that fills buffer with the next output bytes. Outside playback it
        /// writes silence but still counts the bytes.
        /// </summary>
        private void GetWaveData(byte[] buffer) {
            try {
                // Está apagándose o ya ha acabado
                if (endingWaveStream || actualStreamBuffer == null || !Running) {
                    for (int i = 0; i < buffer.Length; i++) {
                        buffer[i] = 0;
                    }
                    bytesSend += buffer.Length;
                    return;
                }

                // Only the earliest cue is checked, so at most one cue fires per callback; its
                // handler runs on the service queue.
                if (startingPoints != null && startingPoints.Any()) {
                    var nextPoint = startingPoints.First();
                    if (bytesSend > nextPoint.Key) {
                        startingPoints.RemoveAt(0);
                        serviceQueue.Enqueue(() => { nextStartingPointReached(nextPoint.Value); });
                    }
                }

                if (bufferSize >= actualBufferLocation + buffer.Length) {
                    // Tenemos suficiente datos en el buffer con duda para copiarlo
                    Array.Copy(actualStreamBuffer, Convert.ToInt32(actualBufferLocation), buffer, 0, buffer.Length);
                    actualBufferLocation += buffer.Length;
                } else {
                    // En el buffer no hay sido posible disponer de tantos datos,
                    // asi que hay que coger los que quedan en el actual
                    // y cambiar al siguiente antes de poder obtener todos los
                    // datos necesarios
                    int startPos = 0;
                    // Example: with bufferSize 65536, position 61440 and a request of 8192, 4096
                    // bytes come from the current buffer, the buffers switch, 4096 come from the
                    // other, and the position becomes 4096. This path handles a single switch, so
                    // a request must not exceed bufferSize.
                    Array.Copy(actualStreamBuffer, Convert.ToInt32(actualBufferLocation), buffer, startPos, bufferSize - actualBufferLocation);

                    startPos = bufferSize - actualBufferLocation;

                    actualBufferLocation = 0;

                    // The drained buffer is zeroed before it is marked empty, so if the read
                    // thread has nothing more to load it plays as silence.
                    if (actualStreamBuffer == streamBuffer1) {
                        streamBuffer1.SetToZero();
                        actualStreamBuffer = streamBuffer2;
                        buffer1Empty = true;
                    } else {
                        streamBuffer2.SetToZero();
                        actualStreamBuffer = streamBuffer1;
                        buffer2Empty = true;
                    }

                    Array.Copy(actualStreamBuffer, Convert.ToInt32(actualBufferLocation), buffer, startPos, buffer.Length - startPos);

                    actualBufferLocation += (buffer.Length - startPos);

                    // Wakes the read thread to refill the buffer just marked empty.
                    bufferEmptyEvent.Set();
                }
                // The check uses the count before this callback's bytes are added. Once past the
                // end, the callback is detached, and the service thread waits for the hardware to
                // drain, then calls StopWave and raises WaveFileAtEnd.
                if (bytesSend > bufferLengthBeforeEnd) {
                    endingWaveStream = true;
                    bytesSend = 0;
                    waveFileControl.RequestSound = null;
                    serviceQueue.Enqueue(() => {
                        waveFileControl.WaitForEnd();
                        StopWave();
                        WaveFileAtEnd();
                    });
                }
                bytesSend += buffer.Length;
            } catch (Exception e) {
                // Rewraps any failure, adding the request size and buffer position to the message.
                throw new Exception("GetWaveData. size=" + buffer.Length + " position =" + actualBufferLocation + " " + e.Message);
            }
        }

        private void ReadWaveBufferThread() {
            while (true) {
                // Wakes on a signal or every 100 ms, so exit and idle requests are seen even
                // without a signal.
                bool eventRaised = bufferEmptyEvent.WaitOne(100, false);
                if (exitThread) break;

                if (!playingSound) {
                    waveBufferThreadIdle.Set();
                    continue;
                }

                // Refills happen only after a signal, not on a timeout.
                if (!eventRaised) continue;

                try {
                    // Each empty buffer is refilled and flagged full; buffersReadEvent then tells
                    // ActivateWaveBufferThread the fill is done.
                    if (buffer1Empty) {
                        ReadSingleBuffer(streamBuffer1);
                        buffer1Empty = false;
                    }

                    if (buffer2Empty) {
                        ReadSingleBuffer(streamBuffer2);
                        buffer2Empty = false;
                    }
                    buffersReadEvent.Set();
                } catch (Exception e) {
                    throw new Exception("Error in ReadWaveBufferThread() " + e.Message, e);
                }
            }
        }

        private void ReadSingleBuffer(byte[] buffer) {
            lock (actualWaveStream) {
                // Remaining bytes, capped at int.MaxValue so the value fits the int request size.
                long streamLength = Math.Min(actualWaveStream.Length - actualStreamLocation, int.MaxValue);
                int requestSize = bufferSize;
                // After the last block has been read, later calls leave the buffer unchanged,
                // holding the zeros GetWaveData wrote when it drained it.
                if (waveFileAtTheEnd) {
                    return;
                }

                // Looping streams never end here; a one-shot stream with less than a full buffer
                // left reads just the remainder.
                if (!waveRepeated && streamLength < bufferSize) {
                    waveFileAtTheEnd = true;
                    requestSize = Convert.ToInt32(streamLength);
                }

                int bytesRead = 0;
                try {
                    int count;
                    while (bytesRead < requestSize && (count = actualWaveStream.Read(buffer, bytesRead, requestSize - bytesRead)) > 0) {
                        bytesRead += count;
                    }
                } catch (Exception e) {
                    throw new Exception("Error in ReadSingleBuffer " + e.Message, e);
                }

                actualStreamLocation += bytesRead;

                if (!waveFileAtTheEnd) {
                    return;
                }

                // Como ha sido el último bloque, metemos los ceros hasta
                // generar un bloque entero
                bytesRead = bufferSize - requestSize;
                // Example: with 10000 bytes left and a 65536-byte buffer, 10000 bytes are read and
                // the other 55536 are set to zero, so the hardware always gets whole buffers.
                for (int i = 0; i < bytesRead; i++) {
                    buffer[requestSize + i] = 0;
                }
            }
        }

        private void LoadWaveStream(Stream dataStream, bool repeated, int channels) {
            // Idles the read thread and stops the hardware before any shared state changes.
            SetWaveReaderIdle();
            waveFileControl.Stop();
            Running = false;

            if (actualWaveStream != null) {
                actualWaveStream.Dispose();
            }
            // Looping wraps the source in CircularStream; mono data is then widened to stereo,
            // which doubles the Length used below.
            actualWaveStream = repeated ? new CircularStream(dataStream) : dataStream;
            if (channels == 1) {
                actualWaveStream = new WaveToStereoStream(actualWaveStream);
            }
            waveRepeated = repeated;
            streamBuffer1 = new byte[bufferSize];
            streamBuffer2 = new byte[bufferSize];
            waveFileAtTheEnd = false;
            bytesSend = 0;
            buffer1Empty = true;
            buffer2Empty = true;
            endingWaveStream = false;

            // Update read stream state
            actualBufferLocation = 0;
            actualStreamLocation = 0;
            buffer1Empty = true;
            buffer2Empty = true;
            
            // Uses the final stream's length, so for mono input the end threshold counts stereo
            // bytes.
            bufferLengthBeforeEnd = repeated ? long.MaxValue : actualWaveStream.Length;
            
            actualStreamBuffer = streamBuffer1;

            // Blocks until both buffers hold the first data, provided the read thread is running.
            ActivateWaveBufferThread();
        }

        private void SetWaveReaderIdle() {
            // Clears playingSound and waits for the read thread to confirm it is idle. While
            // exiting, the wait is skipped because the thread may already be gone.
            lock (playingLock) {
                waveBufferThreadIdle.Reset();
                playingSound = false;
                if (!exitThread) {
                    waveBufferThreadIdle.WaitOne();
                }
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Stops the threads, then disposes the current stream and wave file reader.
        /// </summary>
        public void Dispose() {
            StopThreads();
            if (actualWaveStream != null) {
                actualWaveStream.Dispose();
            }
            if (waveReader != null) {
                waveReader.Dispose();
            }
        }

        #endregion
    }
}
