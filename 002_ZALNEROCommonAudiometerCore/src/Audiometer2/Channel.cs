/*
 * Sends every setting of one output channel to four SubChannel objects that all share one
 * SignalState. Sub-channel 0 carries the main output and sub-channels 1 to 3 carry the secondary
 * outputs. Each property setter stores its value and calls Update with an UpdateType flag.
 * RegisterChange ORs those flags into accumulatedUpdate, and the phase methods MuteIfNeeded,
 * UpdateAssignments, UpdateMain and UpdateFinalize act on them: they mute, reassign hardware
 * channels, push calibration, signal, filter, frequency, range and level, then switch the tone and
 * unmute, and UpdateFinalize clears the flags, so it must come last. Initialize must run before
 * any pulse or tone-switch work, because otherChannel and the pulse objects are created there.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.Audiometer2.Pulse;
using ZALNERO.Common.AudiometerCore.Audiometer2.Wave;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using FilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    // Inside the namespace, so they win over the classic audiometer's types of the same names.
    using PulseSettings = ZALNERO.Common.AudiometerCore.Audiometer2.Pulse.PulseSettings;
    using PulseSettingsBase = ZALNERO.Common.AudiometerCore.Audiometer2.Pulse.PulseSettingsBase;

    /// <summary>
    /// Wraps a list of SubChannel objects, and broadcast all actions to them.
    /// This ensures that all child SubChannels perform actions at the same time, which can help
    /// The sound have better synchronization.
    /// </summary>
    internal class Channel : IChannel, ISlaveChannel
    {
        /// <summary>Event on user level changes.</summary>
        public event Action<double> LevelChanged = i => { };

        /// <summary>Event on user updates the Extended Range Selection.</summary>
        public event Action<bool> ExtendedRangeChanged = i => { };

        /// <summary>
        /// Event on VuMeter Measures.
        /// </summary>
        public event Action<double> VuMeterData = i => { };

        /// <summary>
        /// Event for AM pulses.
        /// </summary>
        public event Action<bool> AmPulseChange = i => { };

        private readonly IHardwareControl hardwareControl;
        private readonly IAudiometerSettings audiometerSettings;
        private readonly ICalibrationReader calibrationReader;
        private readonly IAudiometerStandard audiometerStandard;
        private readonly CalibrationFeatures calibrationFeatures;
        private readonly InputAdjust inputAdjust;
        private readonly EnumConverter enumConverter;
        private readonly IAudiometerControl audiometerControl;
        /// <summary>
        /// Always exactly four entries. Index 0 takes the main output and raises the tone-switch
        /// and AM pulse events; entries 1 to 3 take the secondary outputs in order.
        /// </summary>
        private readonly SubChannel[] subChannels;
        /// <summary>
        /// The same instance is handed to every sub-channel in CreateSubChannel. SignalType,
        /// Frequency, LevelMode, FreeFieldMode and FilterPriority written through this channel are
        /// therefore seen by all four sub-channels.
        /// </summary>
        private readonly SignalState signalState = new SignalState();
        private readonly IHardwareIndexProvider hardwareIndexProvider;
        private bool toneSwitch;
        private double level;
        private bool extendedRange;
        private OutputTransducer output;
        private OutputTransducer[] secondaryOutputs = new OutputTransducer[0];
        private ToneSwitchMode toneSwitchMode;
        private SecondaryFilterType secondaryFilterType;
        private SignalMode secondarySignalMode;
        /// <summary>
        /// Bitwise OR of UpdateType flags collected since the last UpdateFinalize. AssignOutputs
        /// and AssignOutputChannels overwrite it with UpdateType.All so that every setting is
        /// applied again.
        /// </summary>
        private UpdateType accumulatedUpdate;
        /// <summary>
        /// The paired channel passed to Initialize; it stays null until then.
        /// </summary>
        private ISlaveChannel otherChannel;
        /// <summary>
        /// Used while this channel is master; pulseSlave is used while it is slave. Both are built
        /// in Initialize and are null before it runs.
        /// </summary>
        private PulseSettings pulseSettings;
        private PulseSlaveSettings pulseSlave;
        private readonly UpdateHandler updateHandler;

        private CountedPulseHandler countedPulseHandler;

        // We need to have a property to check if the channel is running
        // to avoid VuMeter events to be triggered when not needed
        private bool isRunning;

        public Channel(int index, IHardwareControl hardwareControl, IAudiometerSettings audiometerSettings, ICalibrationReader calibrationReader,
            IAudiometerStandard audiometerStandard, IHardwareIndexProvider hardwareIndexProvider, 
            EnumConverter enumConverter, CalibrationFeatures calibrationFeatures, InputAdjust inputAdjust, 
            WaveFileHandler2 waveFileHandler, Func<bool> isPausedCheck, ref Action<bool> onRunningChanged)
        {
            this.hardwareControl = hardwareControl;
            this.audiometerSettings = audiometerSettings;
            this.calibrationReader = calibrationReader;
            this.audiometerStandard = audiometerStandard;
            this.calibrationFeatures = calibrationFeatures;
            this.inputAdjust = inputAdjust;
            this.enumConverter = enumConverter;
            this.hardwareIndexProvider = hardwareIndexProvider;
            Index = index;
            // This default handler keeps IsSoundOn in step with the tone-switch pulses that
            // sub-channel 0 forwards on the next lines.
            SoundChange = soundOn => IsSoundOn = soundOn;
            audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
            subChannels = new SubChannel[] { CreateSubChannel(), CreateSubChannel(), CreateSubChannel(), CreateSubChannel() };
            SubChannel control = subChannels[0];
            control.ToneSwitchPulse += on => SoundChange(on);
            control.AmPulse += status => AmPulseChange(status);
            // The handler is given only this channel, so each Update call here covers this
            // channel's flags alone.
            updateHandler = new UpdateHandler(isPausedCheck, new[] { this });
            // When the index is -1, no wave player is created and WavePlayer stays null.
            if (index != -1)
            {
                WavePlayer = waveFileHandler.Create(control).CreateWavePlayer(this);
            }
            // onRunningChanged is taken by ref because delegates are immutable. A += on a plain
            // parameter would change only a local copy, and isRunning would never be updated.
            onRunningChanged += state => isRunning = state;
        }

        public bool ToneSwitch
        {
            get { return toneSwitch; }
            set
            {
                toneSwitch = value;
                Update(UpdateType.ToneSwitch);
            }
        }

        public SignalType SignalType
        {
            get { return signalState.SignalType; }
            set
            {
                signalState.SignalType = value;
                Update(UpdateType.Signal);
            }
        }

        public IWavePlayer WavePlayer { get; private set; }

        public double Level
        {
            get { return level; }
            set
            {
                level = value;
                Update(UpdateType.Level);
            }
        }

        public bool ExtendedRange
        {
            get { return extendedRange; }
            set
            {
                extendedRange = value;
                Update(UpdateType.ExtendedRange);
            }
        }

        public ExtendedRangeMode[] ExtendedRangeModes
        {
            get { return subChannels.Select(subChannel => subChannel.ExtentedRangeMode).ToArray(); }
        }

        public OutputTransducer Output
        {
            get { return output; }
            set
            {
                output = value;
                Update(UpdateType.Output);
            }
        }

        public TransducerType TransducerType
        {
            // Sub-channel 0 holds the main output, so this is the main output's transducer type.
            get { return subChannels[0].TransducerType; }
        }

        public OutputTransducer[] SecondaryOutputs
        {
            get { return secondaryOutputs; }
            set
            {
                if (value.Length > 3)
                {
                    throw new ArgumentException("No more than 3 secondary outputs are supported.");
                }
                secondaryOutputs = value;
                Update(UpdateType.Output);
            }
        }

        public TransducerType[] SecondaryTransducerTypes
        {
            get
            {
                // Skips sub-channel 0 and takes one sub-channel per secondary output. With two
                // secondary outputs, this reads sub-channels 1 and 2.
                return subChannels.Skip(1).Take(secondaryOutputs.Length).Select(channel => channel.TransducerType).ToArray();
            }
        }

        public ToneSwitchMode ToneSwitchMode
        {
            get { return toneSwitchMode; }
            set
            {
                toneSwitchMode = value;
                Update(UpdateType.ToneSwitchMode);
            }
        }

        public IPulseSettings Pulse
        {
            // A slave answers with pulseSlave, which was built from the other channel's Pulse; a
            // master answers with its own pulseSettings.
            get { return IsSlave ? (IPulseSettings)pulseSlave : pulseSettings; }
        }
        public FilterType FilterType
        {
            get
            {
                // When no sub-channel has a hardware index, the result is null and the default
                // filter value is returned.
                return SubChannelsInUse.FirstOrDefault()?.FilterType ?? default(FilterType);
            }
        }
        public SecondaryFilterType SecondaryFilterType
        {
            get { return secondaryFilterType; }
            set
            {
                secondaryFilterType = value;
                Update(UpdateType.Filter);
            }
        }

        public SignalMode SecondarySignalMode
        {
            get { return secondarySignalMode; }
            set
            {
                // Setting the same mode again returns early and triggers no update.
                if (secondarySignalMode == value)
                {
                    return;
                }
                secondarySignalMode = value;
                Update(UpdateType.Signal);
            }
        }

        public double MinLevel
        {
            get
            {
                // PassiveUpdate runs first so that a pending output change is assigned and
                // calibration is looked up before the limits are read.
                PassiveUpdate();
                return subChannels.Min(subChannel => subChannel.MinLevel);
            }
        }

        public double MaxLevel
        {
            get
            {
                PassiveUpdate();
                // Takes the smallest maximum across all four sub-channels, so a level at or below
                // it fits every output. For example, maxima of 120, 100 and 110 give 100.
                return subChannels.Min(subChannel => subChannel.MaxLevel);
            }
        }

        public bool ManualExtendedRange
        {
            get
            {
                // True when the standard gives manual extended range for the transducer of any of
                // the four sub-channels.
                return subChannels
                    .Select(subChannel => audiometerStandard.GetExtendedRangeMode(subChannel.TransducerType))
                    .Contains(ExtendedRangeMode.Manual);
            }
        }

        public IEnumerable<int> CalibratedFrequencies
        {
            get
            {
                PassiveUpdate();
                // GetFilterType always reads sub-channel 0, even when that sub-channel is not in
                // use.
                return audiometerSettings.GetCalibratedFrequencies(output, SignalType, GetFilterType());
            }
        }

        public IEnumerable<LevelInfo> MaxLevels
        {
            get
            {
                PassiveUpdate();
                return audiometerSettings.GetMaxLevels(output, SignalType, GetFilterType(), LevelMode, FreeFieldMode);
            }
        }

        public bool IsSoundOn { get; private set; }

        public FreeFieldMode FreeFieldMode
        {
            get { return signalState.FreeFieldMode; }
            set
            {
                signalState.FreeFieldMode = value;
                Update(UpdateType.LevelMode);
            }
        }

        public event Action<bool> SoundChange;

        public IEnumerable<FilterType> FilterPriority
        {
            get { return signalState.FilterPriority; }
            set { signalState.FilterPriority = value; }
        }

        /// <summary>
        /// Frequency and FilterPriority only write into the shared state and call no Update.
        /// Sub-channels apply the new frequency only on a later update that has
        /// UpdateType.Frequency set.
        /// </summary>
        public int Frequency
        {
            get { return signalState.Frequency; }
            set { signalState.Frequency = value; }
        }
        public LevelMode LevelMode
        {
            get { return signalState.LevelMode; }
            set
            {
                signalState.LevelMode = value;
                Update(UpdateType.LevelMode);
            }
        }
        public bool IsSlave
        {
            get
            {
                // Left and Right are the two slave modes; every other mode makes this channel a
                // master.
                return toneSwitchMode == ToneSwitchMode.Left || toneSwitchMode == ToneSwitchMode.Right;
            }
        }
        public int Index { get; private set; }
        public IEnumerable<SubChannel> SubChannelsInUse
        {
            get
            {
                // A sub-channel with a negative Index counts as unused. Most steps skip unused
                // sub-channels, but output assignment, channel assignment, calibration lookup and
                // input shutdown cover all four.
                return subChannels.Where(subChannel => subChannel.Index >= 0);
            }
        }

        public IEnumerable<SubChannel> SubChannels { get { return subChannels; } }

        /// <summary>
        /// Allows for parent audiometer to give us a reference to the other channel.
        /// </summary>
        /// <param name="theOtherChannel">The corresponding slave/master channel.</param>
        public void Initialize(ISlaveChannel theOtherChannel)
        {
            otherChannel = theOtherChannel;
            pulseSettings = new PulseSettings(this, theOtherChannel, audiometerControl);
            pulseSlave = new PulseSlaveSettings(this, audiometerControl, theOtherChannel.Pulse);
            countedPulseHandler = new CountedPulseHandler(this, pulseSettings);
            // Subscribed after the SoundChange hook in the constructor, so each tone-switch pulse
            // reaches both handlers, in that order.
            subChannels[0].ToneSwitchPulse += countedPulseHandler.OnToneSwitchPulse;
        }
        /// <summary>
        /// Turns off all child SubChannels.
        /// </summary>
        public void Stop()
        {
            // Mutes first, then turns off the outputs that are in use, then turns off the input on
            // all four sub-channels.
            MuteAll();
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.TurnOff();
            }

            subChannels.ForEach(channel => channel.TurnOffInput());
        }

        // ##### COMMON STUFF DOWN UNDER #####

        /// <summary>
        /// General Perpose Method to Update the objects.
        /// </summary>
        /// <param name="updateType">The type of channel updates that are necessary.</param>
        public void Update(UpdateType updateType)
        {
            updateHandler.Update(updateType);
        }

        public void RegisterChange(UpdateType updateType)
        {
            // Only records the flags; the hardware is not touched until the phase methods run.
            accumulatedUpdate |= updateType;
        }

        public void MuteIfNeeded()
        {
            if (Audiometer2.NeedsMute(accumulatedUpdate))
            {
                MuteAll();
            }
        }

        public void UpdateAssignments()
        {
            // AssignOutputChannels sets every flag, so the calibration and main steps that follow
            // reapply everything.
            if (Audiometer2.ChannelCanChange(accumulatedUpdate))
            {
                AssignOutputChannels();
            }
            if (Audiometer2.InputChannelCanChange(accumulatedUpdate))
            {
                AssignInputChannels();
            }
        }

        public void UpdateMain()
        {
            if (Audiometer2.CalibrationCanChange(accumulatedUpdate))
            {
                // UpdateCalibration adds Level, Signal, Frequency and Filter to the flags. It must
                // run before levelHasChanged is read, so that a calibration change also reapplies
                // the level.
                UpdateCalibration();
            }

            bool levelHasChanged = accumulatedUpdate.AnyBitsSet(UpdateType.Level);

            // This local shadows the subChannels field and holds a single snapshot of the in-use
            // sub-channels for the rest of the method.
            var subChannels = SubChannelsInUse.ToArray();
            if (subChannels.Length > 0)
            {
                if (levelHasChanged)
                {
                    // Clamps the requested level to the lowest maximum among the in-use
                    // sub-channels. For example, a request of 100 with maxima 90 and 95 stores 90,
                    // pushes 90 to each sub-channel and reports it through LevelChanged.
                    level = subChannels.Select(subChannel => subChannel.MaxLevel).Prepend(level).Min();
                }

                // Each sub-channel receives the first in-use index, so it can tell whether it is
                // the first output when applying secondarySignalMode.
                int firstIndex = subChannels.First().Index;
                foreach (var subChannel in subChannels)
                {
                    if (accumulatedUpdate.IsBitSet(UpdateType.Output))
                    {
                        subChannel.UpdateOutput();
                    }
                    if (accumulatedUpdate.IsBitSet(UpdateType.Signal))
                    {
                        subChannel.UpdateSignal(subChannel.Index, firstIndex, secondarySignalMode);
                    }
                    if (accumulatedUpdate.IsBitSet(UpdateType.Filter))
                    {
                        subChannel.UpdateFilter(secondaryFilterType);
                    }
                    if (accumulatedUpdate.IsBitSet(UpdateType.Frequency))
                    {
                        subChannel.UpdateFrequency();
                    }
                    if (accumulatedUpdate.IsBitSet(UpdateType.ExtendedRange))
                    {
                        subChannel.UpdateExtentedRange(extendedRange);
                    }
                    if (levelHasChanged)
                    {
                        subChannel.UpdateLevel(level);
                    }
                }
            }

            // Tone-switch mode, pulse and AM steps run once per channel, after the per-sub-channel
            // loop, and may also act on the paired channel.
            if (accumulatedUpdate.IsBitSet(UpdateType.ToneSwitchMode))
            {
                UpdateToneSwitchMode();
            }

            if (accumulatedUpdate.IsBitSet(UpdateType.PulseSettings))
            {
                UpdatePulseSettings();
            }

            if (accumulatedUpdate.IsBitSet(UpdateType.AmPulse))
            {
                UpdateAmPulse();
            }

            if (levelHasChanged)
            {
                LevelChanged(level);
            }
        }

        public void UpdateFinalize()
        {
            // The tone switch is applied before unmuting, so the outputs come back in the new
            // switch state.
            if (accumulatedUpdate.IsBitSet(UpdateType.ToneSwitch))
            {
                UpdateToneSwitch();
            }
            // This is the same test MuteIfNeeded uses, so an unmute happens exactly when a mute
            // was applied.
            if (Audiometer2.NeedsMute(accumulatedUpdate))
            {
                UnMuteAll();
            }

            // Clearing the flags here is why this phase must be the last one.
            accumulatedUpdate = UpdateType.None;
        }

        public IEnumerable<int> GetSlaveIndexes()
        {
            // Only a slave reports its in-use indexes, so the master can include them when it
            // switches the tone.
            switch (toneSwitchMode)
            {
                case ToneSwitchMode.Left:
                case ToneSwitchMode.Right:
                    return GetIndexes();
                default:
                    return new int[0];
            }
        }

        private IEnumerable<int> GetIndexes()
        {
            return SubChannelsInUse.Select(subChannel => subChannel.Index);
        }

        /// <summary>
        /// Returns the master first and the slave second. When this channel is slave, the order is
        /// [other, this]. When the other channel is slave, it is [this, other]. Otherwise it is
        /// [this, null].
        /// </summary>
        private Channel[] GetChannelOrder()
        {
            // A DummyChannel, or no pair at all, fails this cast and yields [this, null].
            var otherChannel = this.otherChannel as Channel;

            if (otherChannel == null)
            {
                return new Channel[] { this, null };
            }

            if (IsSlave)
            {
                return new Channel[] { otherChannel, this };
            }

            if (!otherChannel.IsSlave)
            {
                return new Channel[] { this, null };
            }
            return new Channel[] { this, otherChannel };
        }

        private void UpdateToneSwitchMode()
        {
            var channelOrder = GetChannelOrder();
            var first = channelOrder[0];
            var second = channelOrder[1];

            // The slave's mode is derived from both channels' modes and set before the master's
            // own mode is pushed.
            if (second != null)
            {
                second.UpdateToneSwitchMode(OppsiteToneSwitchMode(first.ToneSwitchMode, second.ToneSwitchMode));
            }
            first.UpdateToneSwitchMode(first.ToneSwitchMode);
        }

        private void UpdatePulseSettings()
        {
            var channelOrder = GetChannelOrder();
            var first = channelOrder[0];
            var second = channelOrder[1];

            if (second != null)
            {
                // The slave's pulse mode is set first, then the master's. Counted pulses and
                // per-sub-channel extra levels are refreshed after both.
                second.UpdatePulseMode();
            }
            first.UpdatePulseMode();
            countedPulseHandler.Update();
            SubChannelsInUse.ForEach(channel => pulseSettings.FindExtraLevel(channel));
        }

        private void UpdateAmPulse()
        {
            // AM is on only when the pulse type is sinusoidal and AmPulseOn is set.
            bool on = Pulse.PulseType == PulseType.Sinusoidal && Pulse.AmPulseOn;
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.UpdateAmPulse(on);
            }
        }

        public void PassiveUpdate()
        {
            // Property readers call this between updates. An Output flag reassigns transducers,
            // which sets every flag, and calibration is then looked up for the pending state.
            if (accumulatedUpdate.IsBitSet(UpdateType.Output))
            {
                AssignOutputs();
            }
            if (Audiometer2.CalibrationCanChange(accumulatedUpdate))
            {
                FindCalibration();
            }
        }

        private void MuteAll()
        {
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.Mute();
            }
        }

        private void UnMuteAll()
        {
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.UnMute();
            }
        }

        private void AssignOutputs()
        {
            // The main output is paired with sub-channel 0 and the secondary outputs with
            // sub-channels 1 to 3 in order. Before pairing, the sequence goes through AlwaysTake
            // with the sub-channel count.
            EnumerableTools.ForEach2(secondaryOutputs.Prepend(output).AlwaysTake(subChannels.Length),
                subChannels, (outputTransducer, subChannel) => subChannel.AssignOutput(outputTransducer));
            // Overwrites rather than ORs, so every setting is applied again on the next update.
            accumulatedUpdate = UpdateType.All;
        }

        private void FindCalibration()
        {
            foreach (var subChannel in subChannels)
            {
                subChannel.FindCalibration();
            }
        }

        /// <summary>
        /// Forces each sub channel to change the hardware output channel.
        /// This method should only be called when the hardware configuration is changed.
        /// </summary>
        private void AssignOutputChannels()
        {
            foreach (var subChannel in subChannels)
            {
                subChannel.AssignChannel();
            }
            accumulatedUpdate = UpdateType.All;
            // Clears the flag set by ResetHardwareInputIndexes and ResetHardwareOutputIndexes.
            ChannelsNeedsReassignment = false;
        }

        private void AssignInputChannels()
        {
            foreach (var subChannel in subChannels)
            {
                subChannel.AssignInputChannel();
            }
        }

        private void UpdateCalibration()
        {
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.UpdateCalibration();
            }
            // These flags make the rest of UpdateMain reapply level, signal, frequency and filter
            // against the new calibration.
            accumulatedUpdate |= UpdateType.Level | UpdateType.Signal | UpdateType.Frequency | UpdateType.Filter;
        }

        private void UpdateToneSwitch()
        {
            // Only the master sends the switch command. Its own GetSlaveIndexes is empty, so the
            // list holds its in-use indexes plus the other channel's indexes when that channel is
            // slave, with duplicates removed.
            if (!IsSlave)
            {
                audiometerControl.SetSynchronousToneSwitch(ToneSwitch, GetIndexes()
                    .Concat(GetSlaveIndexes())
                    .Concat(otherChannel.GetSlaveIndexes())
                    .Distinct().ToArray());
            }
        }

        private SubChannel CreateSubChannel()
        {
            // Every sub-channel receives the same signalState instance.
            return new SubChannel(this, hardwareIndexProvider, hardwareControl, calibrationReader, audiometerStandard,
                signalState, calibrationFeatures, inputAdjust, enumConverter, audiometerSettings);
        }

        private void UpdateToneSwitchMode(ToneSwitchMode actualToneSwitchMode)
        {
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.UpdateToneSwitchMode(actualToneSwitchMode);
            }
        }

        private void UpdatePulseMode()
        {
            // A slave takes its pulse mode from pulseSlave and a master from pulseSettings.
            var pulseMode = PulseSettingsBase().GetPulseMode();
            foreach (var subChannel in SubChannelsInUse)
            {
                subChannel.UpdatePulse(pulseMode, Pulse);
            }
        }

        /// <summary>
        /// Gives the correct PulseSettings to use.
        /// </summary>
        /// <returns>The PulseSettings of the correct object (Slave/Master).</returns>
        private PulseSettingsBase PulseSettingsBase()
        {
            return IsSlave ? pulseSlave : (PulseSettingsBase)pulseSettings;
        }
        private static ToneSwitchMode OppsiteToneSwitchMode(ToneSwitchMode mainMode, ToneSwitchMode slaveMode)
        {
            // A Left slave copies the master's mode. A Right slave inverts it: a Normal master
            // gives Reverse, and any other master mode gives Normal. Other slave modes throw, but
            // GetChannelOrder only returns a second channel when it is slave.
            switch (slaveMode)
            {
                case ToneSwitchMode.Left:
                    return mainMode;
                case ToneSwitchMode.Right:
                    return mainMode == ToneSwitchMode.Normal ? ToneSwitchMode.Reverse : ToneSwitchMode.Normal;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public void ResetHardwareInputIndexes()
        {
            // Marks the channels for reassignment and records a flag without calling Update.
            ChannelsNeedsReassignment = true;
            RegisterChange(UpdateType.Signal);
        }

        public void ResetHardwareOutputIndexes()
        {
            ChannelsNeedsReassignment = true;
            RegisterChange(UpdateType.Output);
        }

        public bool ChannelsNeedsReassignment { get; private set; }

        public int HardwareInputMask
        {
            get
            {
                // ORs one bit per sub-channel input index. For example, indexes 0, 2, 2 and 3 give
                // 1|4|4|8 = 13.
                return subChannels.Aggregate(0, (i, channel) => i | 1 << channel.HardwareInputIndex);
            }
        }

        public void OnVuMeter(double value)
        {
            // VU readings are dropped while the channel is not running.
            if (isRunning)
            {
                VuMeterData(value);
            }
        }

        private FilterType GetFilterType()
        {
            // Always reads sub-channel 0, whether or not it is in use.
            return subChannels.First().FilterType;
        }
    }
}
