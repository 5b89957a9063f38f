/*
 * Gives the new audiometer and its channels their wave players. All of them play through the
 * device's one wave player, so starting one takes the sound over from another. Every player is
 * stopped when the audiometer stops, and paused while the audiometer is paused.
 */
using System.Collections.Generic;
using ZALNERO.Common.AudiometerCore.Audiometer2.Wave;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    internal sealed class WaveFileHandler2
    {
        private readonly IWaveFileControl waveFileControl;
        private readonly List<WavePlayerCommon> players = new List<WavePlayerCommon>();

        private WaveFileHandler2(IWaveFileControl waveFileControl)
        {
            this.waveFileControl = waveFileControl;
        }

        public static WaveFileHandler2 Create(IWaveFileControl waveFileControl, FeatureTable hardwareFeatures,
            ActiveState activeState, RunningState runningState)
        {
            var handler = new WaveFileHandler2(waveFileControl);
            runningState.Stopped += handler.Stop;
            activeState.Changed += isActive =>
            {
                if (!isActive)
                {
                    handler.Pause();
                }
            };
            return handler;
        }

        /// <summary>
        /// The handler for a channel's main sub-channel; the channel plays through the same wave
        /// player as the audiometer.
        /// </summary>
        public WaveFileHandler2 Create(SubChannel control)
        {
            return this;
        }

        public IWavePlayer CreateWavePlayer(Channel channel)
        {
            var startingPointManager = new StartingPointManager();
            var player = new WavePlayerCommon(waveFileControl, startingPointManager);
            players.Add(player);
            return new DualWavePlayer(startingPointManager, player);
        }

        public void Stop()
        {
            players.ForEach(player => player.StopWave(false));
        }

        private void Pause()
        {
            players.ForEach(player => player.PauseWave());
        }
    }
}
