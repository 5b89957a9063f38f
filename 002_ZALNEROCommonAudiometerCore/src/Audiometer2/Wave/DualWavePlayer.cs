/*
 * Plays wave data on two outputs. It hands loading and playback to WavePlayerCommon and turns the
 * per-output starting-point and end callbacks into playback events. Each of outputs 0 and 1 has a
 * playing flag, so PlayBackStarted fires once when an output starts and PlayBackEnded once when it
 * ends. IsPlaying is true while either output plays.
 */
namespace ZALNERO.Common.AudiometerCore.Audiometer2.Wave
{
    using System;
    using System.IO;
    using System.Linq;
    using GeneralHardware.Audiometer;
    using WaveSources;

    internal class DualWavePlayer : IWavePlayer
    {
        private readonly WavePlayerCommon wavePlayerCommon;
        private readonly StartingPointManager startingPointManager;
        /// <summary>
        /// Playing flags for outputs 0 and 1, set by OnStarted, cleared by OnEnded and by stopping.
        /// </summary>
        private readonly bool[] arePlaying = new bool[2];

        public DualWavePlayer(StartingPointManager startingPointManager, WavePlayerCommon wavePlayerCommon)
        {
            this.startingPointManager = startingPointManager;
            this.wavePlayerCommon = wavePlayerCommon;
            Subscribe(0);
            Subscribe(1);
        }

        public bool IsPlaying => arePlaying.Any(value => value);

        public void LoadWaveFile(string fileName)
        {
            wavePlayerCommon.LoadWaveFile(fileName);
        }

        public void LoadWaveStream(Stream stream, int channels)
        {
            wavePlayerCommon.LoadWaveStream(stream, channels);
        }

        public void LoadWaveFiles(params string[] fileNames)
        {
            wavePlayerCommon.LoadWaveFiles(fileNames);
        }

        public void UnloadWave()
        {
            wavePlayerCommon.UnloadWave();
        }

        public bool Repeated
        {
            get
            {
                return wavePlayerCommon.Repeated;
            }

            set
            {
                wavePlayerCommon.Repeated = value;
            }
        }

        public event Action<int> PlayBackStarted = i => { };
        public event Action PlayBackEnded = () => { };

        public void PlayWave()
        {
            wavePlayerCommon.PlayWave(
                CreateWaveSource, 
                0);
        }

        public void PauseWave()
        {
            wavePlayerCommon.PauseWave();
        }

        /// <summary>
        /// Mono data goes through MonoToDualWaveSource; any other channel count is passed through
        /// as 2 channels.
        /// </summary>
        private static IWaveSource CreateWaveSource(Stream dataStream, int channelCount)
        {
            return channelCount == 1
                ? (IWaveSource)new MonoToDualWaveSource(dataStream)
                : new PassThroughWaveSource(dataStream, 2);
        }

        public void StopWave()
        {
            StopWave(true);
        }

        public void StopWithoutEvent()
        {
            StopWave(false);
        }

        private void Subscribe(int index)
        {
            if (index == -1)
            {
                return;
            }

            // The closures carry the output index into OnStarted and OnEnded, so each output keeps
            // its own flag.
            startingPointManager.SetNextStartingPointReached(index, position => OnStarted(index, position));
            startingPointManager.SetEndReached(index, () => OnEnded(index));
        }

        private void OnStarted(int index, int playIndex)
        {
            // The event is raised before the flag is set, so IsPlaying read inside a
            // PlayBackStarted handler does not yet count this output.
            if (arePlaying[index])
            {
                return;
            }

            PlayBackStarted(playIndex);
            arePlaying[index] = true;
        }

        private void OnEnded(int index)
        {
            // Each output that ends raises PlayBackEnded on its own, so two playing outputs can
            // produce two events.
            if (!arePlaying[index])
            {
                return;
            }

            PlayBackEnded();
            arePlaying[index] = false;
        }

        private void StopWave(bool sendEvent)
        {
            // Clearing both flags means later end callbacks raise no PlayBackEnded. sendEvent is
            // passed only to WavePlayerCommon.
            wavePlayerCommon.StopWave(sendEvent);
            arePlaying[0] = false;
            arePlaying[1] = false;

        }
    }
}
