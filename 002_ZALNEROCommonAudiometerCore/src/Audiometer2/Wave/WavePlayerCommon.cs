/*
 * Loads wave data and plays it through the device's wave player. Playing creates a wave source
 * over the loaded data, which fills a double buffer; the device asks for sound through
 * RequestSound and gets it from that buffer, which is refilled after every request. The starting
 * point manager is told when each loaded file begins and when the data ends. Repeated data starts
 * again at its beginning instead of ending. Pausing keeps the position, stopping rewinds.
 */
using System;
using System.IO;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Audiometer2.Wave.WaveSources;
using ZALNERO.Common.CommonTools.StreamTools;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave
{
    internal class WavePlayerCommon
    {
        private readonly IWaveFileControl waveFileControl;
        private readonly StartingPointManager startingPointManager;
        private readonly DualStreamBuffer buffer;
        private Stream dataStream;
        private int channelCount;
        private int[] startingPoints = new int[0];
        private WaveFileReader waveFileReader;
        private Func<Stream, int, IWaveSource> createSource;
        private IWaveSource waveSource;
        private int playIndex;
        private long bytesRead;
        private long bytesPlayed;
        private long endPosition;
        private int nextStartingPoint;

        public WavePlayerCommon(IWaveFileControl waveFileControl, StartingPointManager startingPointManager)
        {
            this.waveFileControl = waveFileControl;
            this.startingPointManager = startingPointManager;
            buffer = new DualStreamBuffer(false, ReadFromSource);
        }

        public bool Repeated { get; set; }

        public void LoadWaveFile(string fileName)
        {
            var reader = new WaveFileReader(fileName);
            reader.Read();
            Load(reader.DataStream, reader.Format.Channels, new int[1]);
            waveFileReader = reader;
        }

        public void LoadWaveStream(Stream stream, int channels)
        {
            Load(stream, channels, new int[1]);
        }

        public void LoadWaveFiles(string[] fileNames)
        {
            var stream = new MultiWaveStream(fileNames);
            Load(stream, 2, stream.GetStartingPoints().ToArray());
        }

        public void UnloadWave()
        {
            Load(null, 0, new int[0]);
        }

        public void PlayWave(Func<Stream, int, IWaveSource> sourceCreator, int index)
        {
            if (dataStream == null)
            {
                throw new InvalidOperationException("No wave data is loaded.");
            }

            playIndex = index;
            // A paused player goes on where it was; otherwise playing starts at the beginning.
            if (waveSource == null)
            {
                createSource = sourceCreator;
                Restart();
                buffer.Start();
                buffer.ReadIfEmpty();
            }

            waveFileControl.RequestSound = OnRequestSound;
            waveFileControl.Start();
        }

        public void PauseWave()
        {
            waveFileControl.Pause();
        }

        public void StopWave(bool sendEvent)
        {
            waveFileControl.Stop();
            waveFileControl.RequestSound = null;
            buffer.Stop();
            var wasPlaying = waveSource != null;
            waveSource = null;
            if (sendEvent && wasPlaying)
            {
                startingPointManager.EndReached(playIndex);
            }
        }

        private void Load(Stream stream, int channels, int[] points)
        {
            StopWave(false);
            if (waveFileReader != null)
            {
                waveFileReader.Dispose();
                waveFileReader = null;
            }

            dataStream = stream;
            channelCount = channels;
            startingPoints = points;
        }

        private void Restart()
        {
            dataStream.Position = 0;
            waveSource = createSource(dataStream, channelCount);
            bytesRead = 0;
            bytesPlayed = 0;
            endPosition = long.MaxValue;
            nextStartingPoint = 0;
        }

        private void ReadFromSource(byte[] data, int count)
        {
            var samples = new short[count / 2];
            var read = waveSource.Read(samples);
            Buffer.BlockCopy(samples, 0, data, 0, count);
            // A short read is the end of the data; the rest of the block is silence.
            if (read < samples.Length && endPosition == long.MaxValue)
            {
                endPosition = bytesRead + read * 2L;
            }

            bytesRead += count;
        }

        private void OnRequestSound(byte[] data)
        {
            if (waveSource == null)
            {
                Array.Clear(data, 0, data.Length);
                return;
            }

            // Starting points are offsets in the loaded data, which plays as stereo samples.
            var playedData = bytesPlayed * channelCount / 2;
            while (nextStartingPoint < startingPoints.Length && startingPoints[nextStartingPoint] <= playedData)
            {
                startingPointManager.NextStartingPointReached(playIndex, nextStartingPoint++);
            }

            buffer.Read(data);
            bytesPlayed += data.Length;
            buffer.ReadIfEmpty();

            if (bytesPlayed < endPosition)
            {
                return;
            }

            if (Repeated)
            {
                buffer.Stop();
                Restart();
                buffer.Start();
                buffer.ReadIfEmpty();
                return;
            }

            StopWave(true);
        }
    }
}
