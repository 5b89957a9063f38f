/*
 * Keeps three hardware outputs in step behind one logical channel and links two such channels as a
 * master/slave pair for pulsed tones. Setters write straight to all three outputs while the
 * channel is muted. While it is sounding they mute, write and unmute, so the output never changes
 * mid-tone, and unmuting re-runs the pulse level and tone-switch work. SetupCrossReferences must
 * be called on the pair before use, because it builds the pulse settings that Mute, ToneSwitchMode
 * and UpdatePulse read. Tone switching gathers output indices from both channels when the other
 * one is a slave, so a single synchronous hardware call switches them together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.HardwareControl.Hardware;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore
{
    internal class VirtualChannel : IVirtualChannel
    {
        #region Fields

        /// <summary>
        /// Paired with hardwareChannel2 through TheOtherChannel in the constructor;
        /// hardwareChannel3 gets no partner.
        /// </summary>
        private readonly HardwareChannel hardwareChannel1;
        
        private readonly HardwareChannel hardwareChannel2;
        
        private readonly HardwareChannel hardwareChannel3;
        
        /// <summary>
        /// The order here is the order in which outputs are muted, pulsed and switched; Mute walks
        /// it backwards for slave signals.
        /// </summary>
        private readonly HardwareChannel[] allHardwareChannels;

        /// <summary>
        /// Cached so the getter returns the last requested filter even when a sounding setter found
        /// every output already matching and returned early.
        /// </summary>
        private FilterType filterType = FilterType.Free;

        /// <summary>
        /// Points at either masterPulseSetting or slavePulseSetting, chosen by the tone switch
        /// mode; it stays null until Initialize runs.
        /// </summary>
        private PulseSettingsBase pulseSetting;
        
        private PulseSettings masterPulseSetting;

        /// <summary>
        /// Built in SetupCrossReferences from the other channel's master settings, so a slave
        /// follows the master's pulse timing.
        /// </summary>
        private SlavePulseSettings slavePulseSetting;

        private SecondaryFilterType secondaryFilterType;

        private VirtualChannel theOtherVirtualChannel;

        /// <summary>
        /// Starts true, so settings written before the first unmute go straight to the outputs
        /// without a mute/unmute cycle.
        /// </summary>
        private bool isMuted = true;

        private LevelMode levelMode = LevelMode.HL;

        private ToneSwitchMode toneSwitchMode;

        private readonly IOutputControl outputControl;

        private readonly WaveFileHandler waveFileHandler;

        private readonly Audiometer audiometer;

        /// <summary>
        /// Set by PingToneSwitch and consumed once by PulseChannel on the next sound-on event from
        /// any of the three outputs.
        /// </summary>
        private bool pingToneSwitch;
        #endregion

        #region Constructors

        /// <summary>
        /// Builds three outputs that share the audiometer's enum converter and subscribes
        /// PulseChannel to each one's SoundChange event. Pulse settings are not built here, so
        /// SetupCrossReferences must follow before Mute or ToneSwitchMode is used.
        /// </summary>
        public VirtualChannel(Audiometer newAudiometer, ICalibrationReader calibrationValues,
            IAudiometerStandard standard, CalibrationFeatures calibrationFeatures)
        {
            this.outputControl = newAudiometer.OutputControl;
            this.waveFileHandler = newAudiometer.WaveFileHandler;
            var enumConverter = newAudiometer.EnumConverter;

            this.hardwareChannel1 = new HardwareChannel(this, newAudiometer, calibrationValues, standard,
                calibrationFeatures) {EnumConverter = enumConverter};
            this.hardwareChannel2 = new HardwareChannel(this, newAudiometer, calibrationValues, standard,
                calibrationFeatures) {EnumConverter = enumConverter};
            this.hardwareChannel3 = new HardwareChannel(this, newAudiometer, calibrationValues, standard,
                calibrationFeatures) {EnumConverter = enumConverter};

            this.allHardwareChannels = new[] { this.hardwareChannel1, this.hardwareChannel2, this.hardwareChannel3 };

            this.hardwareChannel1.TheOtherChannel = this.hardwareChannel2;
            this.hardwareChannel2.TheOtherChannel = this.hardwareChannel1;

            foreach (var hardwareChannel in this.allHardwareChannels)
                hardwareChannel.SoundChange += this.PulseChannel;

            this.audiometer = newAudiometer;
        }

        /// <summary>
        /// The links must be set before Initialize, because Initialize passes
        /// theOtherVirtualChannel into the master pulse settings. Slave settings are created only
        /// after both Initialize calls, because each slave wraps the other channel's master
        /// settings, which exist only by then.
        /// </summary>
        public static void SetupCrossReferences(VirtualChannel virtualChannel1, VirtualChannel virtualChannel2)
        {
            virtualChannel1.theOtherVirtualChannel = virtualChannel2;
            virtualChannel2.theOtherVirtualChannel = virtualChannel1;

            virtualChannel1.Initialize();
            virtualChannel2.Initialize();

            virtualChannel1.slavePulseSetting = new SlavePulseSettings(virtualChannel1,
                virtualChannel2.masterPulseSetting);
            virtualChannel2.slavePulseSetting = new SlavePulseSettings(virtualChannel2,
                virtualChannel1.masterPulseSetting);
        }

        #endregion

        #region IVirtualChannel Members

        public bool ExtendedRange
        {
            set
            {
                // Checked first so a sounding channel whose outputs already match is rewritten
                // without a mute/unmute cycle.
                bool rangeIsCorrect = this.allHardwareChannels.All(channel => channel.ExtendedRange == value);
                if (this.isMuted || rangeIsCorrect)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.ExtendedRange = value;
                }
                else
                {
                    if (this.allHardwareChannels.All(channel => channel.ExtendedRange == value))
                        return;

                    // Mute and unmute only take effect while the audiometer is running; otherwise
                    // both calls return at once and the outputs are written while still sounding.
                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.ExtendedRange = value;
                    }
                    this.Mute = false;
                }
            }
        }

        public FilterType FilterType
        {
            get { return this.filterType; }
            set
            {
                // The cache is updated before the early return below, so the getter reflects the
                // request even when no output was rewritten.
                this.filterType = value;

                if (this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.FilterType = value;
                }
                else
                {
                    // When every output already has this filter, the mute/unmute cycle is skipped;
                    // toggling would restart pulses and tone-switch pings.
                    if (this.allHardwareChannels.All(channel => channel.FilterType == value))
                        return;

                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.FilterType = value;
                    }
                    // Unmuting through the property re-runs FindExtraLevel and Update for the new
                    // filter before sound resumes.
                    this.Mute = false;
                }
            }
        }      

        public SecondaryFilterType SecondaryFilterType
        {
            get { return this.secondaryFilterType; }
            set
            {
                // Same cache-then-apply pattern as FilterType, so a skipped write still changes
                // what the getter returns.
                this.secondaryFilterType = value;

                if (this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.SecondaryFilterType = value;
                }
                else
                {
                    if (this.allHardwareChannels.All(channel => channel.SecondaryFilterType == value))
                        return;

                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.SecondaryFilterType = value;
                    }
                    this.Mute = false;
                }
            }
        }

        /// <summary>
        /// No field caches the frequency, so the outputs are the only record and the equality check
        /// below reads them directly.
        /// </summary>
        public int Frequency
        {
            set
            {
                if (this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.Frequency = value;
                }
                else
                {
                    if (this.allHardwareChannels.All(channel => channel.Frequency == value))
                        return;

                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.Frequency = value;
                    }
                    this.Mute = false;
                }
            }
        }

        public IHardwareChannel HardwareChannel1 { get { return this.hardwareChannel1; } }

        public IHardwareChannel HardwareChannel2 { get { return this.hardwareChannel2; } }
        
        public IHardwareChannel HardwareChannel3 { get { return this.hardwareChannel3; } }

        /// <summary>
        /// Level is written even while sounding, with no mute cycle, so level steps during a tone
        /// are applied live.
        /// </summary>
        public double Level
        {
            set
            {
                foreach (var hardwareChannel in this.allHardwareChannels)
                    hardwareChannel.Level = value; 
            }
        }

        public LevelMode LevelMode
        {
            get { return this.levelMode; }
            set
            {
                // Cached before applying, and the getter returns this value, not the outputs'
                // values.
                this.levelMode = value;

                if (this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.LevelMode = value;   
                }
                else
                {
                    if (this.allHardwareChannels.All(channel => channel.LevelMode == value))
                        return;

                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.LevelMode = value;
                    }
                    this.Mute = false;
                }
            }
        }

        /// <summary>
        /// The getter returns the cached flag. The setter does nothing while the audiometer is not
        /// running, so the flag and the outputs keep their previous state.
        /// </summary>
        public bool Mute
        {
            get { return this.isMuted; }
            set
            {
                if (!this.audiometer.Running)
                    return;

                // Only unmuting is refused during Talk Forward; muting always goes through.
                if (this.audiometer.TalkForward.SoundOn && !value)
                    throw new NotSupportedException("It is not possible to turn on the sound when Talk Forward is active");
                this.isMuted = value;

                // Extra levels are worked out before any output is unmuted, so the first sound
                // already plays at the pulse-adjusted level.
                if (!this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        this.pulseSetting.FindExtraLevel(hardwareChannel);
                }

                // A slave signal unmutes in the order output 3, 2, 1; otherwise the order is 1, 2,
                // 3.
                if (this.hardwareChannel1.IsSlaveSignal)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels.Reverse())
                        hardwareChannel.SetMute(this.isMuted);
                }
                else
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.SetMute(this.isMuted);
                }

                if (!this.isMuted)
                {
                    // Pulse updates run after the outputs are live, which is the reverse of
                    // UpdatePulse, where both steps run together.
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        this.pulseSetting.Update(hardwareChannel);

                    // A ping is armed if either channel of the pair pulses several times or this
                    // channel is a slave, so the next sound-on event re-issues the tone switch.
                    if (this.pulseSetting.IsMultiPulse || this.theOtherVirtualChannel.pulseSetting.IsMultiPulse || this.ToneSwitchSlaveMode)
                        this.PingToneSwitch();

                    // Recorded sound outputs get their tone switch re-triggered on every unmute so
                    // playback follows the current switch state.
                    foreach (var hardwareChannel in this.allHardwareChannels.Where(hardwareChannel => hardwareChannel.IsWaveSignal))
                        hardwareChannel.TriggerToneSwitch();
                }
            }
        }

        /// <summary>
        /// A slave forwards the ping to its master, which arms its own flag only when the other
        /// channel really is a slave. Because ToneSwitchMode refuses two slaves, the forwarding
        /// stops after one hop.
        /// </summary>
        public void PingToneSwitch()
        {
            if (this.ToneSwitchSlaveMode)
                this.theOtherVirtualChannel.PingToneSwitch();
            else if (this.theOtherVirtualChannel.ToneSwitchMode == ToneSwitchMode.MultipulseAutomaticSlave ||
            this.theOtherVirtualChannel.ToneSwitchMode == ToneSwitchMode.DampSlave)
                this.pingToneSwitch = true;
        }

        /// <summary>
        /// Returns whichever settings pulseSetting points at, so the result changes when
        /// ToneSwitchMode switches between master and slave.
        /// </summary>
        public IPulseSettings Pulse { get { return this.pulseSetting.PulseSettings; } }

        public SignalType SignalType
        {
            set
            {
                // Same pattern as Frequency: no cached value and no getter, so the outputs hold
                // the only copy.
                if (this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.SignalType = value; 
                }
                else
                {
                    if (this.allHardwareChannels.All(channel => channel.SignalType == value))
                        return;

                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.SignalType = value;
                    }
                    this.Mute = false;
                }
            }
        }

        /// <summary>
        /// A slave ignores its own switch, because its master switches it along with its own
        /// outputs.
        /// </summary>
        public bool ToneSwitch
        {
            set
            {
                if (this.ToneSwitchSlaveMode)
                    return;

                // When the audiometer is not running and a measurement exists, this caller is not
                // the active one, so the channel is muted before the exception is thrown. With no
                // measurement the request is silently dropped.
                if (!this.audiometer.Running)
                {
                    if (this.audiometer.ActiveMeasurement != null)
                    {
                        this.Mute = true;
                        throw new MeasurementRunningException("This is not the current active IMeasurement");
                    }
                    return;
                }

                var outputIndex = 0;
                var outputIndices = new int[4];
                var toneSwitchChannels = new HardwareChannel[4];

                // The slave's outputs are collected first, so one synchronous call below switches
                // master and slave together.
                if (this.theOtherVirtualChannel.ToneSwitchSlaveMode)
                {
                    foreach (var hardwareChannel in this.theOtherVirtualChannel.allHardwareChannels.Where(hardwareChannel => hardwareChannel.HardwareOutputIndex >= 0))
                    {
                        outputIndices[outputIndex] = hardwareChannel.HardwareOutputIndex;
                        toneSwitchChannels[outputIndex] = hardwareChannel;

                        outputIndex++;
                    }
                }

                // Outputs with a negative hardware index are left out of the switch call;
                // PublicToneSwitch is set only on this channel's own outputs.
                foreach (var hardwareChannel in this.allHardwareChannels.Where(hardwareChannel => hardwareChannel.HardwareOutputIndex >=0))
                {
                    outputIndices[outputIndex] = hardwareChannel.HardwareOutputIndex;
                    toneSwitchChannels[outputIndex] = hardwareChannel;

                    outputIndex++;

                    hardwareChannel.PublicToneSwitch = value;
                }

                // The buffer is trimmed to the entries actually filled, so the hardware receives
                // exactly one index per collected output.
                var hardwareOutputIndices = new int[outputIndex];
                for (var i = 0; i < outputIndex; i++)
                {
                    if (outputIndices[i] >= 0)
                    {
                        hardwareOutputIndices[i] = outputIndices[i];
                    }
                }

                if (this.allHardwareChannels.Any(channel => channel.IsWaveSignal))
                {
                    var switchOn = false;

                    // A muted channel always stops playback. In Inverted mode the request is
                    // flipped, so pressing the switch (true) stops the recording and releasing it
                    // starts it.
                    if (!this.Mute)
                    {
                        if(this.toneSwitchMode == ToneSwitchMode.Inverted)
                            switchOn = !value;
                        else
                            switchOn = value;
                    }

                    if (switchOn)
                    {
                        // Only recorded sound outputs that play automatically, or carry Speech or
                        // EAR_SPL, are started or stopped; other recorded sound outputs are left
                        // as they are.
                        foreach (var hardwareChannel in this.allHardwareChannels.Where(hardwareChannel => hardwareChannel.IsWaveSignal && (audiometer.AutomaticPlayWave || hardwareChannel.SignalType == SignalType.Speech || hardwareChannel.SignalType == SignalType.EAR_SPL)))
                            this.waveFileHandler.Start(new[] {hardwareChannel});
                    }
                    else
                    {
                        foreach (var hardwareChannel in this.allHardwareChannels.Where(hardwareChannel => hardwareChannel.IsWaveSignal && (audiometer.AutomaticPlayWave || hardwareChannel.SignalType == SignalType.Speech || hardwareChannel.SignalType == SignalType.EAR_SPL)))
                            this.waveFileHandler.Stop(hardwareChannel);
                    }
                }

                // The call goes through output 1's control for all collected indices at once and
                // is skipped when no output has a valid index.
                if (outputIndex > 0)
                    this.hardwareChannel1.AudiometerControl.SetSynchronousToneSwitch(value, hardwareOutputIndices.ToArray());
            
                // PrivateToneSwitch is updated on the slave's outputs as well as this channel's,
                // after the hardware call.
                foreach (var hardwareChannel in toneSwitchChannels.Where(hardwareChannel => hardwareChannel != null))
                {
                    hardwareChannel.PrivateToneSwitch = value;
                }
            }
        }

        public ToneSwitchMode ToneSwitchMode
        {
            get { return this.toneSwitchMode; }
            set
            {
                // you cannot set this to Slave if the theOtherVirtualChannel
                // is already set to Slave!
                if (value == ToneSwitchMode.DampSlave ||
                    value == ToneSwitchMode.MultipulseAutomaticSlave)
                {
                    // The check happens before the field changes, and the channel is muted before
                    // throwing, so a refused request leaves the old mode in place with the sound
                    // off.
                    if (this.theOtherVirtualChannel.ToneSwitchSlaveMode)
                    {
                        this.Mute = true;
                        throw new NotSupportedException("It is not possible to set the tone switch mode as: " + value +
                                                        " when the virtual channel is used as master");
                    }
                }
                this.toneSwitchMode = value;

                ToneSwitchMode localToneSwitchMode;
                // Works out the mode the outputs really use. Master modes pass through unchanged.
                // Slave modes depend on the master's mode and on the pulse presentation.
                switch (toneSwitchMode)
                {
                    case ToneSwitchMode.Manual:
                    case ToneSwitchMode.Inverted:
                        this.pulseSetting = this.masterPulseSetting;
                        localToneSwitchMode = toneSwitchMode;
                        break;

                    case ToneSwitchMode.DampSlave:
                    case ToneSwitchMode.MultipulseAutomaticSlave:
                        this.pulseSetting = this.slavePulseSetting;
                        this.slavePulseSetting.ToneSwitchMode = value;

                        // For Sequential or Alternating presentation the slave outputs copy the
                        // master's mode as is.
                        if (this.slavePulseSetting.PulsePresentation == PulsePresentation.Sequential || this.slavePulseSetting.PulsePresentation == PulsePresentation.Alternating)
                        {
                            localToneSwitchMode = this.theOtherVirtualChannel.toneSwitchMode;
                        }
                        else
                        {
                            // Worked example: DampSlave under a Manual master gives invert true,
                            // so the outputs run Manual. MultipulseAutomaticSlave under a Manual
                            // master gives Inverted. DampSlave under an Inverted master gives
                            // Inverted.
                            bool invert = this.toneSwitchMode == ToneSwitchMode.DampSlave;
                            if (this.theOtherVirtualChannel.ToneSwitchMode == ToneSwitchMode.Inverted)
                                invert = !invert;
                            localToneSwitchMode = invert ? ToneSwitchMode.Manual : ToneSwitchMode.Inverted;
                        }
                        break;
                    default:
                        throw new ArgumentException();
                }

                // Unlike the other setters there is no equality check, so every mode write cycles
                // mute while sounding.
                if (this.isMuted)
                {
                    foreach (var hardwareChannel in this.allHardwareChannels)
                        hardwareChannel.ToneSwitchMode = localToneSwitchMode;

                    // Only a master triggers its outputs here; a slave's outputs are switched by
                    // its master's ToneSwitch.
                    if (!this.ToneSwitchSlaveMode)
                    {
                        foreach (var hardwareChannel in this.allHardwareChannels)
                            hardwareChannel.TriggerToneSwitch();
                    }
                }
                else
                {
                    this.Mute = true;
                    foreach (var hardwareChannel in this.allHardwareChannels)
                    {
                        // Set it up without going through mute, since another channel may live in another
                        // AudiometerCore, and therefore changing mute on one channel is not be possible
                        // without changing the other channel. This should not happen in the GUI, but
                        // can happen when a module has more than one channel card and measurements are
                        // running on each card!
                        hardwareChannel.ToneSwitchMode = localToneSwitchMode;
                    }

                    if (!this.ToneSwitchSlaveMode)
                    {
                        foreach (var hardwareChannel in this.allHardwareChannels)
                            hardwareChannel.TriggerToneSwitch();
                    }

                    this.Mute = false;
                }

                // Re-assigning the slave's own mode makes it recompute its output mode against
                // this master's new mode. The recursion stops because the slave sees a non-slave
                // partner.
                if (this.theOtherVirtualChannel.ToneSwitchSlaveMode)
                    this.theOtherVirtualChannel.ToneSwitchMode = this.theOtherVirtualChannel.toneSwitchMode;
            }
        }

        /// <summary>
        /// Always cycles mute while sounding, with no check for an unchanged level, and passes the
        /// same frequency and level to all three outputs.
        /// </summary>
        public void SetHearingLossLevel(int frequency, double level)
        {
            if (this.isMuted)
            {
                foreach (var hardwareChannel in this.allHardwareChannels)
                    hardwareChannel.SetHearingLossLevel(frequency, level);  
            }
            else
            {
                this.Mute = true;

                foreach (var hardwareChannel in this.allHardwareChannels)
                {
                    // Set it up without going through mute, since another channel may live in another
                    // AudiometerCore, and therefore changing mute on one channel is not be possible
                    // without changing the other channel. This should not happen in the GUI, but
                    // can happen when a module has more than one channel card and measurements are
                    // running on each card!
                    hardwareChannel.SetHearingLossLevel(frequency, level);
                }

                this.Mute = false;
            }
        }

        /// <summary>
        /// Called only from SetupCrossReferences. In a slave mode it copies slavePulseSetting,
        /// which is still unset at that point, so the pulse settings are only complete once
        /// ToneSwitchMode is assigned.
        /// </summary>
        private void Initialize()
        {
            this.masterPulseSetting = new PulseSettings(this, this.theOtherVirtualChannel);

            switch (this.toneSwitchMode)
            {
                case ToneSwitchMode.Manual:
                case ToneSwitchMode.Inverted:
                    this.pulseSetting = this.masterPulseSetting;
                    break;
                case ToneSwitchMode.DampSlave:
                case ToneSwitchMode.MultipulseAutomaticSlave:
                    this.pulseSetting = this.slavePulseSetting;
                    break;
            }
        }

        public IOutputControl OutputControl { get { return this.outputControl; } }

        /// <summary>
        /// Resets the outputs only; cached mode, filter and mute fields on this object are left
        /// unchanged.
        /// </summary>
        public void ResetHardwareChannels()
        {
            foreach (var hardwareChannel in this.allHardwareChannels)
                hardwareChannel.ResetHardwareChannel();
        }

        #endregion

        #region IModuleUser Members

        public Audiometer Audiometer { get { return this.audiometer; } }

        #endregion

        #region Internal methods

        /// <summary>
        /// Exposes the live array in its fixed order 1, 2, 3.
        /// </summary>
        public IEnumerable<HardwareChannel> RealHardwareChannels { get { return this.allHardwareChannels; } }

        public bool ToneSwitchSlaveMode { get { return this.toneSwitchMode == ToneSwitchMode.DampSlave || this.toneSwitchMode == ToneSwitchMode.MultipulseAutomaticSlave; } }

        /// <summary>
        /// The null guard lets outputs report changes before SetupCrossReferences has built the
        /// pulse settings. It runs FindExtraLevel before Update, the same order Mute uses when
        /// unmuting.
        /// </summary>
        internal void UpdatePulse(HardwareChannel hardwareChannel)
        {
            if (this.pulseSetting == null)
                return;

            this.pulseSetting.FindExtraLevel(hardwareChannel);
            this.pulseSetting.Update(hardwareChannel);
        }

        /// <summary>
        /// Found by reference comparison against the audiometer's two main channels; any other
        /// instance is reported as the Talk Forward channel.
        /// </summary>
        internal string Identity
        {
            get
            {
                if (this.audiometer.VirtualChannel1 == this)
                    return "Vch1";

                if (this.audiometer.VirtualChannel2 == this)
                    return "Vch2";

                return "VchTf";
            }
        }
        #endregion

        /// <summary>
        /// Write-only; the value is pushed to all three outputs with no mute cycle.
        /// </summary>
        public bool CheckMinLevel {
            set {
                this.RealHardwareChannels.ForEach(channel => channel.CheckMinLevel = value);
            }
        }

        /// <summary>
        /// Ignores sound-off events and any event when no ping is armed. It disarms the flag first,
        /// then switches on in Manual mode and off in every other mode, so one ping yields exactly
        /// one switch.
        /// </summary>
        private void PulseChannel(bool status)
        {
            if (!this.pingToneSwitch || !status)
                return;

            this.pingToneSwitch = false;
            this.ToneSwitch = this.toneSwitchMode == ToneSwitchMode.Manual;
        }
    }
}
