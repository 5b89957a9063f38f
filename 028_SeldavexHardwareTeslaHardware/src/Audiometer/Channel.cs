/*
 * Models one output channel of the device: each setting is cached in a field and sent as a command
 * addressed by this channel's bit mask, and the level is clipped to a maximum looked up from the
 * audiometer standard for the current signal and frequency. The shared ActiveState drives Start
 * and Stop. Start subscribes to the device's sound and +20 dB events and replays every cached
 * setting. Stop sends neutral values without touching the cache. Frequency changes arrive from
 * FrequencyHandler, and signal or output changes recompute the maximum, which can lower the
 * current level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Seldavex.Common.HardwareTools.Models;
using Seldavex.Hardware.TeslaHardware.Communication;
using Seldavex.Hardware.TeslaHardware.Communication.Converters;
using Seldavex.Hardware.TeslaHardware.Tooling;
using ZALNERO.Common.CommunicationTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using Seldavex.Common.HardwareTools.Handlers;

namespace Seldavex.Hardware.TeslaHardware.Audiometer
{
    internal class Channel : IChannel
    {
        private readonly CommunicationHelper communicationHelper;
        private readonly IAudiometerStandard audiometerStandard;
        /// <summary>
        /// One bit per channel index, so index 0 gives 0x0001 and index 2 gives 0x0004; every
        /// command sent from this class carries it to select the channel.
        /// </summary>
        private readonly ushort channelMask;
        private readonly SignalConverter signalConverter = SignalConverter.Create();
        private readonly ToneSwitchModeConverter toneSwitchModeConverter = ToneSwitchModeConverter.Create();
        private readonly PulseConverter pulseConverter;
        private readonly OutputConverter outputConverter = OutputConverter.Create();
        private bool toneSwitch;
        private SignalType signalType;
        private double level;
        private ToneSwitchMode toneSwitchMode;
        private OutputTransducer output;
        private int frequency;
        private bool extendedRange;


        public Channel(
            CommunicationHelper communicationHelper,
            IndexHandler indexHandler,
            ActiveState activeState,
            IAudiometerStandard audiometerStandard,
            FrequencyHandler frequencyHandler,
            UpdateToneSwitchModeHandler updateToneSwitchModeHandler,
            PulseSettings pulseSettings)
        {
            this.communicationHelper = communicationHelper;
            this.audiometerStandard = audiometerStandard;
            channelMask = (ushort)(1 << indexHandler);
            // Resends the cached mode, together with the pulse parameter derived from Pulse,
            // whenever the handler signals a change.
            updateToneSwitchModeHandler.OnChange += () => UpdateToneSwitchMode(toneSwitchMode);
            Pulse = pulseSettings;
            pulseConverter = new PulseConverter(Pulse);

            activeState.Changed += OnRunningChanged;
            SoundChange += isOn => IsSoundOn = isOn;
            // The field must be updated before UpdateMaxLevels runs in the next handler, because
            // the maximum is looked up for the value held in that field.
            frequencyHandler.FrequencyChanged += value => frequency = value;
            frequencyHandler.FrequencyChanged += _ => UpdateMaxLevels();
        }

        public bool ToneSwitch
        {
            get => toneSwitch;
            // The field is assigned before the command is sent, and the command goes out on every
            // set, even when the value is unchanged.
            set => UpdateToneSwitch(toneSwitch = value);
        }

        public SignalType SignalType
        {
            get => signalType;
            set => UpdateSignal(signalType = value);
        }

        public IWavePlayer WavePlayer => null;

        public double MinLevel { get; } = -10;

        public double Level
        {
            get => level;
            set
            {
                // Changes under 0.1 are dropped, so with level 40 a set of 40.05 sends nothing,
                // while 40.2 goes through SetLevel and is clipped.
                if (Math.Abs(level - value) < 0.1) return;
                SetLevel(value);
            }
        }

        public IEnumerable<LevelInfo> MaxLevels { get; private set; } = new LevelInfo[0];

        public bool ExtendedRange
        {
            get => extendedRange;
            // The value only changes through the device's Plus20dB event, which is received once
            // Start has run.
            set => throw new NotSupportedException("Extended range cannot be set explicitely.");
        }

        public ExtendedRangeMode[] ExtendedRangeModes => new ExtendedRangeMode[1];
        public event Action<double> LevelChanged = _ => { };
        public event Action<double> VuMeterData = _ => { };

        public event Action<bool> ExtendedRangeChanged = _ => { };

        public event Action<bool> SoundChange = _ => { };

        public event Action<bool> AmPulseChange = _ => { };

        public OutputTransducer Output
        {
            get => output;
            set => UpdateOutput(output = value);
        }

        public TransducerType TransducerType => TransducerType.DD45;

        public OutputTransducer[] SecondaryOutputs
        {
            get => new OutputTransducer[0];
            set => throw new NotSupportedException();
        }

        public TransducerType[] SecondaryTransducerTypes => new TransducerType[0];

        public ToneSwitchMode ToneSwitchMode
        {
            get => toneSwitchMode;
            set => UpdateToneSwitchMode(toneSwitchMode = value);
        }

        public IPulseSettings Pulse { get; }

        public FilterType FilterType => FilterType.Weighted;

        public SecondaryFilterType SecondaryFilterType { get; set; }

        public SignalMode SecondarySignalMode { get; set; }

        public double MaxLevel { get; set; }

        public bool ManualExtendedRange => true;

        public IEnumerable<int> CalibratedFrequencies => HardwareFeatures.Frequencies;

        public bool IsSoundOn { get; private set; }

        /// <summary>
        /// Registers the device event handlers first, then replays every cached setting so the
        /// device matches this object after activation; the level is resent through SetLevel and so
        /// is clipped to MaxLevel.
        /// </summary>
        public void Start()
        {
            communicationHelper.SetEventReceiver(Event.Signal50Percent,
                parameters => SoundChange(parameters.ReadBoolean()));
            communicationHelper.SetEventReceiver(Event.Plus20dB,
                parameters => ExtendedRangeChanged(extendedRange = parameters.ReadBoolean()));
            UpdateToneSwitchMode(toneSwitchMode);
            UpdateToneSwitch(toneSwitch);
            UpdateSignal(signalType);
            SetLevel(level);
            UpdateOutput(output);
        }

        /// <summary>
        /// Sends neutral settings and level 0 directly, leaving the cached fields unchanged so that
        /// a later Start restores them.
        /// </summary>
        public void Stop()
        {
            UpdateToneSwitchMode(ToneSwitchMode.Normal);
            UpdateToneSwitch(false);
            UpdateSignal(SignalType.None);
            UpdateLevel(0);
            UpdateOutput(OutputTransducer.None);
            communicationHelper.RemoveEventReceiver(Event.Signal50Percent);
            communicationHelper.RemoveEventReceiver(Event.Plus20dB);
        }

        private void UpdateToneSwitch(bool toneSwitchOn)
        {
            communicationHelper.SendCommand(Command.SetToneSwitch, channelMask, (byte)(toneSwitchOn ? 1 : 0));
        }

        /// <summary>
        /// Recomputes the maximum first, which may send a clipped level before the output command.
        /// </summary>
        private void UpdateOutput(OutputTransducer newOutput)
        {
            UpdateMaxLevels();
            communicationHelper.SendCommand(Command.SetOutput, channelMask, outputConverter[newOutput]);
        }

        private void UpdateLevel(float newLevel)
        {
            communicationHelper.SendCommand(Command.SetOutputLevel, channelMask, newLevel);
            LevelChanged(newLevel);
        }

        private void UpdateSignal(SignalType signal)
        {
            UpdateMaxLevels();
            communicationHelper.SendCommand(Command.SetSignal, channelMask, signalConverter[signal]);
        }

        private void UpdateToneSwitchMode(ToneSwitchMode newToneSwitchMode)
        {
            communicationHelper.SendCommand(Command.SetToneSwitchMode, channelMask,
                toneSwitchModeConverter[newToneSwitchMode],
                pulseConverter.GetPulseParameter(newToneSwitchMode));
        }

        /// <summary>
        /// Clipping overwrites the stored level: with MaxLevel 90, a request of 100 stores and
        /// sends 90 and raises LevelChanged(90), and a later rise of MaxLevel does not bring back
        /// 100.
        /// </summary>
        private void SetLevel(double value)
        {
            level = Math.Min(MaxLevel, value);
            UpdateLevel((float)level);
        }

        private void OnRunningChanged(bool running)
        {
            if (running)
                Start();
            else
                Stop();
        }

        /// <summary>
        /// Looks up maximum levels for all hardware frequencies; MaxLevels is replaced only when
        /// the sequence differs, but the maximum for the current frequency is always re-evaluated.
        /// </summary>
        private void UpdateMaxLevels()
        {
            var levels = audiometerStandard.GetMaxLevels(signalType, TransducerType,
                HardwareFeatures.Frequencies, FilterType.Flat, LevelMode.Audiometric, FreeFieldMode.None, 0).ToArray();
            if (!levels.SequenceEqual(MaxLevels)) MaxLevels = levels;
            UpdateMaxLevel();
        }

        /// <summary>
        /// Takes the entry for the current frequency and, when it differs from MaxLevel by 0.1 or
        /// more, stores it and reapplies the stored level so it is clipped to the new maximum; a
        /// maximum falling from 100 to 80 at level 90 sends 80.
        /// </summary>
        private void UpdateMaxLevel()
        {
            if (MaxLevels.All(info => info.Frequency != frequency)) return;
            var maxLevels = MaxLevels.FirstOrDefault(info => info.Frequency == frequency).Level;
            if (Math.Abs(MaxLevel - maxLevels) < 0.1) return;
            MaxLevel = maxLevels;
            SetLevel(level);
        }
    }
}
