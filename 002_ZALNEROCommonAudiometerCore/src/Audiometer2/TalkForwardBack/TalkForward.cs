/*
 * Routes the operator microphone to one test channel. Turning sound on pauses the audiometer,
 * saves both hardware channels' signal types and outputs, silences them, stops any playing wave
 * players and mutes both monitors. It then sets this channel's outputs, signal and level and
 * resumes. Turning sound off restores the saved channel settings, clears this channel, and after a
 * short delay restores the monitors and restarts the stopped players. Both act only while the
 * audiometer runs; its start and stop apply them otherwise. The level is clamped to a
 * maximum combined from both hardware channels by a strategy taken from the hardware feature
 * table, and extended range can switch automatically near that maximum.
 */
using System;
using System.Linq;
using System.Threading;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.AudiometerCore.TalkForwardBack;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.CommonTools.EventTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.TalkForwardBack
{
    internal class TalkForward : ITalkForward
    {
        private double level;
        private readonly Channel channel;
        private readonly IAudiometer2 audiometer;
        private bool autoExtendedRange;
        private bool soundOn;
        private bool activateAssitantRouting;

        // ReSharper disable FieldCanBeMadeReadOnly.Local
        private SignalType signalType1;
        /// <summary>
        /// These channel settings are saved by TurnOn and written back by TurnOff, so they only
        /// hold meaningful values between those two calls.
        /// </summary>
        private SignalType signalType2;
        private OutputTransducer outputTransducer1;
        private OutputTransducer outputTransducer2;
        // ReSharper restore FieldCanBeMadeReadOnly.Local
        public event VuMeterDelegate VuMeterData = i => { };
        public event LevelChangedDelegate MicLevelChanged = i => { };

        private readonly IMaxStrategy maxStrategy;
        private readonly IWavePlayer[] wavePlayers;
        /// <summary>
        /// Holds the wave players that were playing when sound came on. It is emptied by
        /// ResumeWavePlayers, so each player is restarted only once.
        /// </summary>
        private IWavePlayer[] runningWavePlayers = new IWavePlayer[0];
        /// <summary>
        /// Monitor on-states saved by TurnOn before it mutes the monitors, and restored by TurnOff.
        /// </summary>
        private bool monitor1State;
        private bool monitor2State;
        private readonly IMonitorOutput assistantMonitorOutput;

        public TalkForward(IAudiometer2 audiometer, Channel channel, IMicrophoneSense microphoneSense, FeatureTable hardwareFeatures, RunningState runningState)
        {
            this.channel = channel;
            this.audiometer = audiometer;
            // Both channel players and the audiometer's own player are checked when sound comes
            // on, because Pause/Resume does not silence wave audio.
            wavePlayers = new IWavePlayer[] { audiometer.Channel1.WavePlayer, audiometer.Channel2.WavePlayer, audiometer.WavePlayer };
            SignalType = SignalType.Microphone;
            if (microphoneSense != null)
            {
                microphoneSense.MicrophoneChangeEvent += OnMicrophoneChange;
            }

            maxStrategy = GetTalkForwardMaxStrategy(hardwareFeatures);
            runningState.Started += DelegateHelper.InvokeIf(() => soundOn, TurnOn);
            runningState.Stopped += DelegateHelper.InvokeIf(() => soundOn, TurnOff);
            assistantMonitorOutput = this.audiometer.AssistantMonitorOutput;
        }

        public SignalType SignalType { get; set; }

        public double Level
        {
            get { return level; }
            set
            {
                // The range check applies only while sound is on. While sound is off any value is
                // stored, and SetLevel clamps it to MaxLevel once sound is turned on.
                if (value > MaxLevel && SoundOn)
                {
                    throw new ArgumentOutOfRangeException(string.Format("Current level {0}dB is higher than the maximum level of {1}db", value, MaxLevel));
                }
                level = value;
                SetLevel();
            }
        }

        public LevelMode LevelMode
        {
            get { return audiometer.LevelMode; }
            set { audiometer.LevelMode = value; }
        }

        public bool AutoExtendedRange
        {
            get { return autoExtendedRange; }
            set
            {
                autoExtendedRange = value;
                // The level is reapplied because auto mode changes both the result of GetMax and
                // whether extended range is chosen.
                SetLevel();
            }
        }

        public double MaxLevel
        {
            // Recomputed on every read from the current state of both hardware channels, so it
            // moves as their signal, output and range settings change.
            get { return maxStrategy.GetMax(GetMax(audiometer.Channel1), GetMax(audiometer.Channel2)); }
        }

        public bool SoundOn
        {
            get { return soundOn; }
            set
            {
                // The equality guard stops a repeated true from running TurnOn twice. A second run
                // would save the already-silenced channel settings over the real ones.
                if (soundOn == value)
                {
                    return;
                }
                soundOn = value;
                SetSoundOn();
            }
        }

        private void SetSoundOn()
        {
            if (soundOn)
            {
                TurnOn();
            }
            else
            {
                TurnOff();
            }
        }

        public OutputTransducer Output1 { get; set; }

        public OutputTransducer Output2 { get; set; }

        public bool ActivateAssitantRouting
        {
            get { return activateAssitantRouting; }
            set
            {
                activateAssitantRouting = value;
                UpdateAssistantExternalInput();
            }
        }

        private void SetMonitorStatus(bool monitor1, bool monitor2)
        {
            if (audiometer.Monitor1 != null)
            {
                audiometer.Monitor1.On = monitor1;
            }
            if (audiometer.Monitor2 != null)
            {
                audiometer.Monitor2.On = monitor2;
            }
        }

        private void UpdateAssistantExternalInput()
        {
            // Routing to the assistant monitor is applied only while sound is on, the hardware has
            // an assistant output and routing is activated.
            if (!soundOn)
            {
                return;
            }
            if (assistantMonitorOutput == null)
            {
                return;
            }
            if (activateAssitantRouting)
            {
                assistantMonitorOutput.ExternalInputMask = channel.HardwareInputMask;
            }
        }

        private void OnMicrophoneChange(SignalType microphone)
        {
            UpdateAssistantExternalInput();
        }

        /// <summary>
        /// Example: MaxLevel 120, auto and manual extended range both on, requested 105. Then
        /// actualLevel is 105, which is above 100, so extended range is switched on; a request of
        /// 95 would leave it off. A request of 130 is clamped to 120.
        /// </summary>
        private void SetLevel()
        {
            if (!SoundOn)
            {
                return;
            }

            var maxLevel = MaxLevel;
            var actualLevel = Math.Min(maxLevel, level);
            var extendedRange = false;
            if (autoExtendedRange && channel.ManualExtendedRange)
            {
                extendedRange = actualLevel > maxLevel - 20;
            }
            audiometer.Pause();
            if (channel.ExtendedRange != extendedRange)
            {
                SetExtendedRangeAndLevel(channel, extendedRange, actualLevel);
                // Set it again, since changes to extended range updates
                // the amplifier level and perhaps overwrites the first 
                // level adjustment setting.
                // In a long term perspective, the whole chain needs
                // refactoring, so audiometer sound interface should be changed also.
                // As a quick hack, set the level twice before resuming audiometer.
                SetExtendedRangeAndLevel(channel, extendedRange, actualLevel);
            }
            else
            {
                channel.Level = actualLevel;
            }
            audiometer.Resume();
        }

        private static void SetExtendedRangeAndLevel(Channel channel, bool extendedRange, double actualLevel)
        {
            channel.ExtendedRange = extendedRange;
            channel.Level = actualLevel;
        }

        /// <summary>
        /// Example: a channel with MaxLevel 110 and manual extended range on gives 90 when auto
        /// extended range is off, and 110 when it is on. A channel with no signal or no transducer
        /// always gives 120.
        /// </summary>
        private double GetMax(IChannel hardwareChannel)
        {
            if (hardwareChannel.SignalType == SignalType.NoSignal || hardwareChannel.Output == OutputTransducer.NoTransducer)
            {
                return 120;
            }
            if (AutoExtendedRange)
            {
                return hardwareChannel.MaxLevel;
            }
            if (!hardwareChannel.ManualExtendedRange)
            {
                return hardwareChannel.MaxLevel;
            }
            return hardwareChannel.MaxLevel - 20.0;
        }

        private static IMaxStrategy GetTalkForwardMaxStrategy(FeatureTable hardwareFeatures)
        {
            // Any value other than HighestMax, LowestMax included, selects LowestMaxStrategy.
            switch (hardwareFeatures.GetFeatureValue<string>("TalkForwardMode"))
            {
                case "LowestMax":
                    return new LowestMaxStrategy();
                case "HighestMax":
                    return new HighestMaxStrategy();
                default:
                    return new LowestMaxStrategy();
            }
        }

        private void TurnOn()
        {
            // Like TurnOff, acts only while the audiometer is running; sound turned on while it
            // is stopped comes on at its start, so the settings are saved only once.
            if (!audiometer.Running)
            {
                return;
            }
            audiometer.Pause();
            // Subscribed here and removed in TurnOff, so VU data flows only while talk-forward
            // sound is on.
            channel.VuMeterData += ChannelOnVuMeterData;

            // Save current settings
            var audiometerChannel1 = audiometer.Channel1;
            var audiometerChannel2 = audiometer.Channel2;
            signalType1 = audiometerChannel1.SignalType;
            signalType2 = audiometerChannel2.SignalType;
            outputTransducer1 = audiometerChannel1.Output;
            outputTransducer2 = audiometerChannel2.Output;

            // Stop all running wave players. Needed on audiometer 27xx and 28xx, since audiometer.Pause/Resume doesn't stop wave player audio.
            runningWavePlayers = wavePlayers.Where(player => player.IsPlaying).ToArray();
            runningWavePlayers.ForEach(player => player.StopWithoutEvent());

            // need to disable other hardware while switching between signal types, since lock out is only checked on signal type change, and not before
            // this is also why this change has to be performed before calling the concerned properties
            audiometerChannel1.SignalType = SignalType.NoSignal;
            audiometerChannel2.SignalType = SignalType.NoSignal;
            audiometerChannel1.Output = OutputTransducer.NoTransducer;
            audiometerChannel2.Output = OutputTransducer.NoTransducer;

            // Update to hardware. Other channels should still be disabled.
            // Hardware update should be threre before toneswitch is on,
            // since attenuator will de-mute on at this point and the eventual tone will be audible.
            channel.Output = Output1;
            channel.SecondaryOutputs = new[] { Output2 };
            channel.SignalType = SignalType;
            // SetLevel runs after this channel is configured and before the tone switch. It sees
            // SoundOn as already true, because the field is set before TurnOn is called.
            SetLevel();

            // the ifs are necessary to avoid unintentional releases of lock outs
            if (Output1 != OutputTransducer.NoTransducer || Output2 != OutputTransducer.NoTransducer)
            {
                channel.ToneSwitch = true;
            }

            // Saved before muting, so TurnOff can restore whatever monitor states were active.
            monitor1State = audiometer.Monitor1 != null && audiometer.Monitor1.On;
            monitor2State = audiometer.Monitor2 != null && audiometer.Monitor2.On;
            // Switch off monitors to avoid feedback between output and input
            SetMonitorStatus(false, false);

            UpdateAssistantExternalInput();

            audiometer.Resume();
        }

        private void TurnOff()
        {
            // Acts only while the audiometer is running; otherwise channels, monitors and wave
            // players are left untouched.
            if (!audiometer.Running)
            {
                return;
            }
            audiometer.Pause();

            channel.VuMeterData -= ChannelOnVuMeterData;

            // The settings saved by TurnOn are restored and this channel is cleared while the
            // audiometer is still paused, so both changes take effect together on Resume.
            audiometer.Channel1.SignalType = signalType1;
            audiometer.Channel2.SignalType = signalType2;
            audiometer.Channel1.Output = outputTransducer1;
            audiometer.Channel2.Output = outputTransducer2;

            channel.Output = OutputTransducer.NoTransducer;
            channel.SecondaryOutputs = new OutputTransducer[] { };
            channel.SignalType = SignalType.NoSignal;

            audiometer.Resume();

            // Delay enabling monitors and restarting wave players to circumvent "scratch noise"
            Thread.Sleep(100);
            SetMonitorStatus(monitor1State, monitor2State);
            ResumeWavePlayers();
        }

        private void ResumeWavePlayers()
        {
            runningWavePlayers.ForEach(player => player.PlayWave());
            runningWavePlayers = new IWavePlayer[0];
        }

        /// <summary>
        /// Forwards channel VU readings to subscribers. Both events start with empty handlers, so
        /// raising them never needs a null check.
        /// </summary>
        private void ChannelOnVuMeterData(double vuLevel)
        {
            VuMeterData(vuLevel);
        }
    }
}
