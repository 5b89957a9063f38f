/*
 * Translates requested audiometer settings into writes on the hardware output, tone switch, pulse,
 * filter and VU meter objects of the owning audiometer. Each setter records its change in a dirty
 * flag. When the channel is unmuted, the setter then calls UpdateIfNecessary, which toggles the
 * parent virtual channel's Mute. Update applies only the flagged parts in a fixed order: output
 * index, signal routing, calibration, attenuator, tone switch mode, frequency, level, transducer
 * and filter. Level limits come from a cached CalibrationInfo that is rebuilt lazily whenever
 * calibrationUpdated is false, using log-frequency interpolation between calibrated neighbours
 * when multi-frequency is on. A masked signal makes the channel a slave that borrows its partner's
 * signal type and frequency and follows the partner's output index through OutputIndexChanged.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using FilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore
{
    /// <summary>
    /// Most checks that fail in this class set the parent virtual channel's Mute to true before
    /// throwing, so a rejected setting is normally followed by silence rather than by sound at the
    /// old values.
    /// </summary>
    internal class HardwareChannel : IHardwareChannel, IHardwareResourceUser
    {
        /// <summary>
        /// Tolerance in dB for comparing doubles. The level checks add or subtract it so a value
        /// that sits on a limit, give or take rounding, counts as inside. Update ignores
        /// calibration level changes smaller than this.
        /// </summary>
        private const double SmallValue = .001;

        /// <summary>
        /// Whether sound is audible according to the tone switch or pulse state; under Reverse mode
        /// it is the inverse of the switch. The Mute setter reports it through SoundChange when
        /// unmuting.
        /// </summary>
        private bool soundOnStatus;
        /// <summary>
        /// The extended range the caller asked for; it only takes effect when ExtendedRangeMode is
        /// Allowed.
        /// </summary>
        private bool extendedRange;
        /// <summary>
        /// The extended range flag actually written to the hardware, computed by FindExtendedRange
        /// from ExtendedRangeMode and extendedRange.
        /// </summary>
        private bool usedExtendedRange;
        /// <summary>
        /// True while Update runs. It lets the Level setter validate and write the attenuator even
        /// though isMuted is still true during an unmute, because the Mute setter calls Update
        /// before clearing isMuted.
        /// </summary>
        private bool updating;
        private int frequency = 1000;
        private LevelMode levelMode = LevelMode.HL;
        private SignalType signalType;
        /// <summary>
        /// True for signal types played from wave data; it drives wave playback start and stop and
        /// makes VuMeterUpdate report silence when playback is not running.
        /// </summary>
        private bool isWaveSignal;
        private OutputTransducer outputTransducer;
        private ToneSwitchMode toneSwitchMode = ToneSwitchMode.Normal;
        /// <summary>
        /// The tone switch mode last requested for the hardware; the ToneSwitchMode setter compares
        /// against it to decide whether to push a change, and Update writes it when
        /// toneSwitchModeChanged is set.
        /// </summary>
        private ToneSwitchMode actualToneSwitchMode = ToneSwitchMode.Normal;
        private TransducerType transducerType;
        private FilterType filterType = FilterType.Unweighted;
        private bool calibrationUpdated;
        private double level;
        private SecondaryFilterType secondaryFilterType = SecondaryFilterType.Unweighted;
        /// <summary>
        /// Starts muted, so setters only flag changes until the first unmute runs Update.
        /// </summary>
        private bool isMuted = true;
        /// <summary>
        /// All change flags start true so the first Update writes every setting to the hardware;
        /// each step of Update clears its flag after writing.
        /// </summary>
        private bool extendedRangeChanged = true;
        private bool frequencyChanged = true;
        private bool signalTypeChanged = true;
        private bool outputTransducerChanged = true;
        private bool toneSwitchModeChanged = true;
        private bool transducerTypeChanged = true;
        private bool filterTypeChanged = true;
        private bool levelChanged = true;
        private bool levelModeChanged = true;
        /// <summary>
        /// privateToneSwitch is the state written to the hardware, while toneSwitch is what the
        /// ToneSwitch getter reports; PrivateToneSwitch and PublicToneSwitch set them separately.
        /// </summary>
        private bool privateToneSwitch;
        private bool toneSwitch;
        /// <summary>
        /// Set when the output index moved while the tone switch was on; the next Mute setter call
        /// turns ToneSwitch back on at the new output.
        /// </summary>
        private bool updateToneSwitch;
        private readonly IAudiometerStandard standard;
        private readonly CalibrationFeatures calibrationFeatures;
        /// <summary>
        /// Cache filled only by the CalibratedFrequencies getter; the multi-frequency decisions in
        /// UpdateCalibration and GetCurrentCalibrationInfo read it without refreshing it
        /// themselves.
        /// </summary>
        private readonly List<int> calibratedFrequencies = new List<int>();
        /// <summary>
        /// Neighbour frequencies chosen by FindNeighborFrequencies: the highest calibrated
        /// frequency not above the target and the lowest above it. The bounds 0 and 30000 remain
        /// when no neighbour exists on that side.
        /// </summary>
        private int multiFrequencyLow;
        private int multiFrequencyHigh = 30000;
        /// <summary>
        /// -1 means no hardware output or input is assigned. Most hardware writes are skipped while
        /// the output index is negative.
        /// </summary>
        private int hardwareOutputIndex = -1;
        private int hardwareInputIndex = -1;
        /// <summary>
        /// Delays in milliseconds around the hardware mute write and after writing the tone switch
        /// mode.
        /// </summary>
        private const int MuteSleepTime = 15;
        private const int ToneSwitchSleepTime = 30;
        /// <summary>
        /// Weight of the low neighbour in log-frequency interpolation. A value of 0 means no
        /// interpolation, and CalculateHardwareCalibration then reads the exact frequency.
        /// </summary>
        private double multiFrequencyInterpolationFactor;
        private bool updatePulseSettings = true;
        /// <summary>
        /// Level limits and HL-to-SPL conversion for the current settings; rebuilt by
        /// UpdateCalibration whenever calibrationUpdated is false.
        /// </summary>
        private CalibrationInfo calibrationInfo;
        /// <summary>
        /// Calibration value from the reader for the current output, signal, frequency and filter;
        /// Update subtracts the maximum level from it to get the hardware calibration level.
        /// </summary>
        private double hardwareCalibration;
        /// <summary>
        /// Signal, frequency and filter used for calibration lookups; for a masked signal, Update
        /// and UpdateSignalType fill them from the partner channel.
        /// </summary>
        private SignalType currentSignalType;
        private int currentFrequency;
        private FilterType currentFilterType;
        private readonly IVuMeter vuMeter;
        /// <summary>
        /// Offset in dB added to VU meter readings and passed to the input index provider; only the
        /// LTASS signal types set it.
        /// </summary>
        private int inputCalibrationOffset;
        /// <summary>
        /// Initialised with an empty delegate so the Mute setter can raise it without a null check.
        /// </summary>
        public event SoundChangeDelegate SoundChange = delegate { };

        /// <summary>
        /// Subscribes to input dampening, VU meter, microphone and free field events of the owning
        /// audiometer. ExtendedRangeMode stays Allowed until an output transducer selects the mode
        /// from the standard, and the minimum level check is on by default.
        /// </summary>
        internal HardwareChannel(VirtualChannel parent, Audiometer audiometer, ICalibrationReader calibrationValues, IAudiometerStandard standard, CalibrationFeatures calibrationFeatures)
        {
            ExtendedRangeMode = ExtendedRangeMode.Allowed;

            virtualChannel = parent;
            this.audiometer = audiometer;
            this.calibrationValues = calibrationValues;
            this.standard = standard;
            this.calibrationFeatures = calibrationFeatures;
            inputControl = audiometer.InputControl;
            outputControl = audiometer.OutputControl;
            audiometerControl = audiometer.AudiometerControl;
            audiometerControl.InputDampningChanged += AudiometerControlInputDampningChanged;
            waveFileHandler = audiometer.WaveFileHandler;
            hardwareIndexProvider = audiometer.HardwareIndexProvider;
            vuMeter = audiometerControl.NewVuMeter();
            vuMeter.VuMeterData += VuMeterUpdate;
            // The microphone sense is optional; without it, microphone changes never reach
            // OnMicrophoneChanged.
            var microphoneSense = audiometer.MicrophoneSense;
            if (microphoneSense != null)
            {
                microphoneSense.MicrophoneChangeEvent += OnMicrophoneChanged;
            }
            audiometer.FreeFieldModeChanged += AudiometerOnFreeFieldModeChanged;
            CheckMinLevel = true;
        }

        /// <summary>
        /// Calibration limits depend on the free field mode, so the cache is rebuilt at once rather
        /// than only flagged. A NotCalibratedException can therefore surface inside this event.
        /// </summary>
        private void AudiometerOnFreeFieldModeChanged(FreeFieldMode freeFieldMode)
        {
            UpdateCalibration();
        }

        /// <summary>
        /// Forwards the new dampening level; the index argument is not used.
        /// </summary>
        private void AudiometerControlInputDampningChanged(double level, int index)
        {
            MicLevelChanged?.Invoke(level);
        }

        public event MicLevelChangedDeleagte MicLevelChanged;

        /// <summary>
        /// Reading this refreshes the calibratedFrequencies cache as a side effect, and
        /// UpdateCalibration reads it for that reason. A masked channel lists the frequencies for
        /// its partner's signal type. The result is an array, so enumerating it twice gives the
        /// same values.
        /// </summary>
        public IEnumerable<int> CalibratedFrequencies
        {
            get
            {
                audiometer.CheckHardwareForConnection();

                calibratedFrequencies.Clear();
                var signal = signalType;
                if (IsSlaveSignal)
                {
                    signal = theOtherChannel.SignalType;
                }
                var cal = calibrationValues.GetFrequencies(outputTransducer, signal, GetCalibrationFilter()).ToArray();
                foreach (var c in cal)
                {
                    calibratedFrequencies.Add(c);
                }
                return cal;
            }
        }

        public bool ExtendedRange
        {
            get { return extendedRange; }
            // An unchanged value is ignored. Otherwise FindExtendedRange recomputes the hardware
            // flag and marks extendedRangeChanged, so the next Update re-checks the level against
            // the new range before writing the flag.
            set
            {
                if (value == extendedRange)
                {
                    return;
                }
                extendedRange = value;
                usedExtendedRange = FindExtendedRange();
                UpdateIfNecessary();
            }
        }

        public ExtendedRangeMode ExtendedRangeMode { get; private set; }

        /// <summary>
        /// With extended range on, the lowest accepted level is this many dB below MaxLevel; with
        /// it off, the highest accepted level is 20 dB below MaxLevel.
        /// </summary>
        private const double ExtendedRangeLowerLimit = 70;

        /// <summary>
        /// Validates the requested level against the current calibration limits and writes the
        /// attenuator directly, so a level change needs no full Update.
        /// </summary>
        public double Level
        {
            get { return level; }
            set
            {
                level = value;
                levelChanged = true;
                // While muted and outside Update, the value is only stored and flagged; Update
                // later assigns Level again, with updating set, to validate and write it.
                if (!updating && isMuted)
                {
                    return;
                }
                var mxLevel = MaxLevel;
                var mnLevel = MinLevel;
                if (hardwareOutputIndex < 0)
                {
                    return;
                }
                var levelToCheck = value;
                // extraLevel counts toward the checks and the attenuation only when the limits
                // differ. With transducer Off and no HLS filter, both limits are 0 and it is
                // ignored.
                if (mxLevel != mnLevel)
                {
                    levelToCheck += extraLevel;
                }
                // A level above the maximum, or below the minimum while CheckMinLevel is true,
                // mutes the parent channel before throwing.
                if (levelToCheck > mxLevel)
                {
                    virtualChannel.Mute = true;
                    throw new ArgumentOutOfRangeException("Current level " + value + "dB is higher than the maximum level of " + mxLevel + "db");
                }
                if (levelToCheck < mnLevel && CheckMinLevel)
                {
                    virtualChannel.Mute = true;
                    throw new ArgumentOutOfRangeException("Current level " + value + "dB is lower than the minimum level of " + mnLevel + "db");
                }
                // Worked example with MaxLevel 120: with extended range on, 49.999 dB and up is
                // accepted (120 - 70 - 0.001); with it off, anything below 100.001 dB is accepted
                // (120 - 20 + 0.001). AlwaysOn and AlwaysOff accept anything below 120.001 dB.
                if (ExtendedRangeMode == ExtendedRangeMode.Allowed)
                {
                    if (extendedRange)
                    {
                        if (levelToCheck >= mxLevel - ExtendedRangeLowerLimit - SmallValue)
                        {
                            level = value;
                            levelChanged = true;
                        }
                        else
                        {
                            virtualChannel.Mute = true;
                            Thread.Sleep(300);
                            throw new ArgumentOutOfRangeException("Level out of range",
                                "Unable to set level to " + levelToCheck + "dB, when extendedrange is on.");
                        }
                    }
                    else
                    {
                        if (levelToCheck < mxLevel - 20 + SmallValue)
                        {
                            level = value;
                            levelChanged = true;
                        }
                        else
                        {
                            virtualChannel.Mute = true;
                            throw new ArgumentOutOfRangeException("Level out of range",
                                string.Format("Unable to set level to {0}dB, when extendedrange is off.", levelToCheck));
                        }
                    }
                }
                else
                {
                    if (levelToCheck < mxLevel + SmallValue)
                    {
                        level = value;
                        levelChanged = true;
                    }
                    else
                    {
                        virtualChannel.Mute = true;
                        throw new ArgumentOutOfRangeException("Unable to set level to " + levelToCheck + "dB, when extendedRangeMode is AllwaysOff or AllwaysOn.");
                    }
                }
                if (!levelChanged || hardwareOutputIndex < 0)
                {
                    return;
                }
                levelChanged = false;

                // Attenuation is measured down from the maximum. A request of 90 dB at MaxLevel
                // 120 gives 30 dB, or 50 dB under AlwaysOff, whose extra 20 dB matches the same
                // step in Update.
                var attenuatorLevel = mxLevel - levelToCheck;
                if (ExtendedRangeMode == ExtendedRangeMode.AlwaysOff)
                {
                    attenuatorLevel += 20;
                }

                outputControl[hardwareOutputIndex].AttenuatorLevel = attenuatorLevel;
            }
        }

        /// <summary>
        /// Rebuilds the calibration cache when stale and picks the HL or SPL limit by the parent
        /// virtual channel's level mode.
        /// </summary>
        public double MaxLevel
        {
            get
            {
                if (!calibrationUpdated)
                {
                    UpdateCalibration();
                }
                return virtualChannel.LevelMode == LevelMode.HL
                     ? calibrationInfo.MaxLevelHL
                     : calibrationInfo.MaxLevelSPL;
            }
        }

        /// <summary>
        /// Maximum levels per calibrated frequency for the current transducer, signal, filter,
        /// level mode and free field setup, as reported by the standard. A missing calibration
        /// mutes the parent channel and is rethrown.
        /// </summary>
        public IEnumerable<LevelInfo> MaxLevels
        {
            get
            {
                if (!calibrationUpdated)
                {
                    UpdateCalibration();
                }
                IEnumerable<int> cal;
                try
                {
                    cal = calibrationValues.GetFrequencies(outputTransducer, signalType, GetCalibrationFilter());
                }
                catch (NotCalibratedException)
                {
                    virtualChannel.Mute = true;
                    throw;
                }
                return standard.GetMaxLevels(signalType, transducerType, cal, GetCalibrationFilter(), levelMode, audiometer.FreeFieldMode, freeFieldAngle).ToArray();
            }
        }

        public double MinLevel
        {
            get
            {
                if (!calibrationUpdated)
                {
                    UpdateCalibration();
                }
                return virtualChannel.LevelMode == LevelMode.HL
                     ? calibrationInfo.MinLevelHL
                     : calibrationInfo.MinLevelSPL;
            }
        }

        /// <summary>
        /// Changing the output looks up the free field angle and transducer type, then flags the
        /// whole hardware state for rewriting through UpdateAll.
        /// </summary>
        public OutputTransducer Output
        {
            get { return outputTransducer; }
            set
            {
                // Stays Off when the output is Off, so transducerType also becomes Off below.
                var outTrType = TransducerType.Off;
                outputTransducerChanged = (outputTransducer != value);
                outputTransducer = value;
                freeFieldAngle = calibrationValues.GetFreeFieldAngle(outputTransducer);
                if (outputTransducer != OutputTransducer.Off)
                {
                    // Every lookup failure mutes the parent channel. NotSupportedException is
                    // rethrown as is, NotCalibratedException is rethrown with the same message,
                    // and any other exception becomes a NotSupportedException naming the output.
                    try
                    {
                        outTrType = calibrationValues.GetTransducerType(outputTransducer);
                    }
                    catch (NotCalibratedException e)
                    {
                        virtualChannel.Mute = true;
                        throw new NotCalibratedException(e.Message);
                    }
                    catch (NotSupportedException)
                    {
                        virtualChannel.Mute = true;
                        throw;
                    }
                    catch (Exception e)
                    {
                        virtualChannel.Mute = true;
                        throw new NotSupportedException("Unable to get transducer for output: " + outputTransducer +
                                                        ". " + e.GetType() + ". " + e.Message);
                    }
                }
                // The same output with the same transducer type needs no hardware change.
                if (!outputTransducerChanged && transducerType == outTrType)
                {
                    return;
                }
                outputTransducerChanged = true;
                calibrationUpdated = false;

                if (value != OutputTransducer.Off)
                {
                    transducerType = outTrType;
                    // For LTASS signals, UpdateSignalType derives the input calibration offset
                    // from transducerType, so the signal routing must be redone for the new
                    // transducer.
                    switch (signalType)
                    {
                        case SignalType.LTASS_Left:
                        case SignalType.LTASS_Right:
                        case SignalType.LTASS_Binaural:
                        case SignalType.LTASS_NoSwitch:
                        case SignalType.HFLTASS_Left:
                        case SignalType.HFLTASS_Right:
                            signalTypeChanged = true;
                            calibrationUpdated = false;
                            break;
                    }
                    // The extended range mode follows the transducer type as given by the
                    // standard.
                    ExtendedRangeMode = standard.GetExtendedRangeMode(transducerType);
                    transducerTypeChanged = true;
                }
                else
                {
                    transducerType = TransducerType.Off;
                }

                UpdateAll();
                UpdateIfNecessary();
            }
        }

        public SignalType SignalType
        {
            get { return signalType; }
            // Changing the signal stops any running wave playback, marks the calibration and input
            // index stale, and pushes the change when unmuted.
            set
            {
                if (signalType == value)
                {
                    return;
                }
                // A masked signal needs a partner channel that is not itself masked, so two
                // channels cannot each take the other as master.
                if (value == SignalType.Masked_Left || value == SignalType.Masked_Right)
                {
                    if (theOtherChannel == null)
                    {
                        virtualChannel.Mute = true;
                        throw new NotSupportedException("It is not possible to set the signal type as: " + value +
                                                        " on hardware channel 3");
                    }
                    if (theOtherChannel.IsSlaveSignal)
                    {
                        virtualChannel.Mute = true;
                        throw new NotSupportedException("It is not possible to set the signal type as: " + value +
                                                        " when the hardware channel is used as master");
                    }
                }
                if (signalType != value)
                {
                    // Playback of the previous wave signal stops before the type changes.
                    if (isWaveSignal)
                    {
                        waveFileHandler.Stop(this);
                    }
                    signalType = value;
                    switch (signalType)
                    {
                        case SignalType.SpeechNoise_Left:
                        case SignalType.SpeechNoise_Right:
                        case SignalType.Ltass_From_File:
                        case SignalType.Ten_Noise:
                            isWaveSignal = true;
                            break;
                        default:
                            isWaveSignal = false;
                            break;
                    }
                    signalTypeChanged = true;
                    calibrationUpdated = false;
                    // The input index is dropped; the LTASS cases in UpdateSignalType acquire a
                    // new one.
                    hardwareInputIndex = -1;
                }
                Thread.Sleep(2);
                UpdateIfNecessary();
                // For a wave signal, playback is started or stopped to match the current tone
                // switch state.
                if (isWaveSignal)
                {
                    ToneSwitchUpdate(false);
                }

            }
        }

        public bool ToneSwitch
        {
            get { return toneSwitch; }
            // Both the reported and the hardware state change. Turning the switch on is not pushed
            // while the transducer is Off, but turning it off is.
            set
            {
                privateToneSwitch = value;
                toneSwitch = value;
                if (hardwareOutputIndex < 0)
                {
                    return;
                }
                if (value && outputTransducer == OutputTransducer.Off)
                {
                    return;
                }
                ToneSwitchUpdate(false);
            }
        }

        /// <summary>
        /// Pushes privateToneSwitch to the hardware, either immediately or, when whenDone is true,
        /// through SetToneSwitchWhenDone; callers in this class pass false. In tone switch slave
        /// mode or without an output, only the wave playback state is updated.
        /// </summary>
        private void ToneSwitchUpdate(bool whenDone)
        {
            UpdateWaveFileState();
            if (virtualChannel.ToneSwitchSlaveMode || hardwareOutputIndex == -1)
            {
                return;
            }
            if (whenDone)
            {
                audiometerControl[hardwareOutputIndex].ToneSwitch.SetToneSwitchWhenDone(privateToneSwitch);
            }
            else
            {
                audiometerControl[hardwareOutputIndex].ToneSwitch.ToneSwitch = privateToneSwitch;
            }
            // Under Reverse, sound is on while the switch is off.
            soundOnStatus = toneSwitchMode == ToneSwitchMode.Reverse ? !privateToneSwitch : privateToneSwitch;
            updateToneSwitch = false;
        }

        /// <summary>
        /// Starts or stops wave playback to match the effective switch state. Playback only changes
        /// when the channel is unmuted. SpeechNoise signals follow the switch only when
        /// AutomaticPlayWave is on, while Ltass_From_File and Ten_Noise always follow it.
        /// </summary>
        private void UpdateWaveFileState()
        {
            if (!isWaveSignal)
            {
                return;
            }
            if (isMuted)
            {
                return;
            }
            if (!audiometer.AutomaticPlayWave && signalType != SignalType.Ltass_From_File && signalType != SignalType.Ten_Noise)
            {
                return;
            }

            if (toneSwitchMode == ToneSwitchMode.Reverse ? !privateToneSwitch : privateToneSwitch)
            {
                waveFileHandler.Start(new[] { this });
            }
            else
            {
                waveFileHandler.Stop(this);
            }
        }

        public event VuMeterDelegate VuMeterData;

        /// <summary>
        /// Gives the limit at any frequency without replacing the cached calibrationInfo. For a
        /// masked signal, the partner's frequency is used whatever the argument is.
        /// </summary>
        public double GetMinLevel(int frequency)
        {
            var calibrationInfo = GetCurrentCalibrationInfo(frequency);
            return virtualChannel.LevelMode == LevelMode.HL ? calibrationInfo.MinLevelHL : calibrationInfo.MinLevelSPL;
        }

        /// <summary>
        /// Like GetMinLevel; both go through GetCurrentCalibrationInfo, which leaves the shared
        /// interpolation factor and neighbour fields as they were.
        /// </summary>
        public double GetMaxLevel(int frequency)
        {
            var calibrationInfo = GetCurrentCalibrationInfo(frequency);
            return virtualChannel.LevelMode == LevelMode.HL ? calibrationInfo.MaxLevelHL : calibrationInfo.MaxLevelSPL;
        }

        public TransducerType TransducerType
        {
            get { return transducerType; }
        }

        public int HardwareInputIndex
        {
            get { return hardwareInputIndex; }
        }

        public int HardwareOutputIndex
        {
            get { return hardwareOutputIndex; }
        }

        /// <summary>
        /// Releases the assigned output: the tone switch goes off in Normal mode, the pulse
        /// handlers are detached and pulsing is turned off. Flags are then set so the next Update
        /// acquires an output again and rebuilds calibration.
        /// </summary>
        public void ResetHardwareOutputIndex()
        {
            if (hardwareOutputIndex == -1)
            {
                return;
            }
            if (hardwareOutputIndex >= 0)
            {
                // The 100 ms wait only happens when the audiometer is running and the mode being
                // left was not Normal.
                var doToneSwitchDelay = toneSwitchMode != ToneSwitchMode.Normal;
                audiometerControl[hardwareOutputIndex].ToneSwitch.SetToneSwitchAndMode(false, ToneSwitchMode.Normal);
                if (audiometer.Running && doToneSwitchDelay)
                {
                    Thread.Sleep(100);
                }
                audiometerControl[hardwareOutputIndex].Pulse.ToneSwitchPulseChange -= Pulse_ToneSwitchPulseChange;
                audiometerControl[hardwareOutputIndex].Pulse.AmPulseChange -= Pulse_AmPulseChange;
                audiometerControl[hardwareOutputIndex].Pulse.PulseMode = PulseMode.Off;
                audiometerControl[hardwareOutputIndex].Pulse.Apply();
            }
            hardwareOutputIndex = -1;
            outputTransducerChanged = true;
            calibrationUpdated = false;
        }

        public int VuMeterOffset
        {
            get { return inputCalibrationOffset; }
        }

        /// <summary>
        /// Simultaneous and Alternating are rejected with ArgumentException. Other modes are pushed
        /// only when they differ from the previous actual mode.
        /// </summary>
        public ToneSwitchMode ToneSwitchMode
        {
            get { return toneSwitchMode; }
            set
            {
                if (value == ToneSwitchMode.Simultaneous || value == ToneSwitchMode.Alternating)
                {
                    throw new ArgumentException("The hardware channel cannot be set up to alternating or simultaneous");
                }
                var oldToneSwitchMode = actualToneSwitchMode;
                toneSwitchMode = value;
                toneSwitchModeChanged = true;
                actualToneSwitchMode = toneSwitchMode;
                if (oldToneSwitchMode != actualToneSwitchMode)
                {
                    UpdateIfNecessary();
                }
            }
        }

        public IAudiometerControl AudiometerControl
        {
            get { return audiometerControl; }
        }

        public EnumConverter EnumConverter { private get; set; }

        // this == Update hardware
        public void Update()
        {
            // Applies the flagged changes to the hardware in a fixed order and does nothing unless
            // input, output and audiometer controls all exist. It runs from the Mute setter on
            // unmute, from OnMicrophoneChanged, and from outside.
            if (outputControl == null || inputControl == null || audiometerControl == null)
            {
                return;
            }
            // When the audiometer is not running, any active measurement, including a calibration,
            // makes this throw. With no active measurement it quietly returns.
            if (!virtualChannel.Audiometer.Running)
            {
                var measurement = virtualChannel.Audiometer.ActiveMeasurement;
                if (measurement != null)
                {
                    virtualChannel.Mute = true;
                    throw new MeasurementRunningException("This is not the current active IMeasurement");
                }
                return;
            }
            updating = true;
            // Without an assigned output, everything is flagged so all settings are written once
            // an output is acquired.
            if (hardwareOutputIndex < 0)
            {
                UpdateAll();
            }
            // A masked channel takes its partner's signal type for calibration.
            currentSignalType = IsSlaveSignal ? theOtherChannel.signalType : signalType;
            currentFrequency = frequency;
            if (outputTransducerChanged)
            {
                UpdateOutputTransducer();
            }
            // With no output after the transducer step, for example when the transducer is Off,
            // nothing more is written.
            if (hardwareOutputIndex < 0)
            {
                updating = false;
                return;
            }
            // New signal routing can change the hardware filter choice, so the filter is flagged
            // as well.
            if (signalTypeChanged)
            {
                UpdateSignalType();
                filterTypeChanged = true;
            }
            if (currentSignalType == SignalType.Off)
            {
                updating = false;
                return;
            }
            try
            {
                if (!calibrationUpdated)
                {
                    UpdateCalibration();
                }
                hardwareCalibration = CalculateHardwareCalibration();
            }
            catch (NotSupportedException)
            {
                virtualChannel.Mute = true;
                throw;
            }
            catch (Exception e)
            {
                // With an HLS secondary filter, a missing calibration is tolerated by using a
                // fixed hardware calibration of 120 instead of failing.
                if (IsHlsFilter())
                {
                    hardwareCalibration = 120;
                }
                else
                {
                    virtualChannel.Mute = true;
                    throw new NotCalibratedException(e.Message, e);
                }
            }

            double maxlvl;
            double hlSplConversion;

            // In HL mode the HL-to-SPL conversion is added to the maximum level; in SPL mode
            // nothing is added.
            if (levelMode == LevelMode.HL)
            {
                maxlvl = calibrationInfo.MaxLevelHL;
                hlSplConversion = calibrationInfo.HlSplConversion;
            }
            else
            {
                maxlvl = calibrationInfo.MaxLevelSPL;
                hlSplConversion = 0;
            }

            // Worked example: hardware calibration 130, maximum 110 dB HL and conversion 7.5 give
            // a calibration level of 12.5. A negative result throws CalibrationInvalidException.
            var calLevel = Math.Round(hardwareCalibration - (maxlvl + hlSplConversion), 2);
            if (calLevel < 0)
            {
                throw new CalibrationInvalidException(string.Format("Calibration is invalid at: SignalType={0}, frequency={1}, transducer={2}, filter={3}", signalType, frequency, transducerType, filterType));
            }

            var levelToCheck = level + extraLevel;
            var attenuatorLevel = maxlvl - levelToCheck;
            // A calibration level that moved by more than 0.001 forces the attenuator to be
            // rewritten even if the attenuation itself is unchanged.
            var needToUpdateOutput = Math.Abs(outputControl[hardwareOutputIndex].CalibrationLevel - calLevel) > SmallValue;
            outputControl[hardwareOutputIndex].CalibrationLevel = calLevel;
            // Before the new extended range flag is written, the stored level is checked against
            // the new range. For example, at MaxLevel 120, turning extended range off with the
            // level at 105 throws because 105 is above 100.001.
            if (extendedRangeChanged)
            {
                if (ExtendedRangeMode == ExtendedRangeMode.Allowed)
                {
                    if (extendedRange && level < MaxLevel - ExtendedRangeLowerLimit - SmallValue
                        || !extendedRange && level > MaxLevel - 20 + SmallValue)
                    {
                        updating = false;
                        virtualChannel.Mute = true;
                        throw new ArgumentOutOfRangeException("Level out of range, Unable to set extended range", "Unable to set extended range");
                    }
                }
                outputControl[hardwareOutputIndex].ExtentedRange = usedExtendedRange;
                extendedRangeChanged = false;
            }
            if (ExtendedRangeMode == ExtendedRangeMode.AlwaysOff)
            {
                attenuatorLevel += 20;
            }
            if (outputControl[hardwareOutputIndex].AttenuatorLevel != attenuatorLevel || needToUpdateOutput)
            {
                outputControl[hardwareOutputIndex].AttenuatorLevel = attenuatorLevel;
            }
            if (toneSwitchModeChanged)
            {
                audiometerControl[hardwareOutputIndex].ToneSwitch.Mode = actualToneSwitchMode;
                Thread.Sleep(ToneSwitchSleepTime);
                toneSwitchModeChanged = false;
            }
            if (frequencyChanged)
            {
                outputControl[hardwareOutputIndex].Signal.Frequency = frequency;
                frequencyChanged = false;
            }
            // Assigning Level again runs the setter's range checks and attenuator write while
            // updating is true.
            if (levelChanged)
            {
                Level = level;
            }
            // A new transducer type changes the output routing, the filter's transducer type and
            // coupler, and forces the filter to be rewritten.
            if (transducerTypeChanged)
            {
                outputControl[hardwareOutputIndex].Output = calibrationValues.GetOutputTransducer(outputTransducer);
                audiometerControl[hardwareOutputIndex].Filter.TransducerType = transducerType;
                audiometerControl[hardwareOutputIndex].Filter.Coupler = CalibrationFeatures.GetCoupler(transducerType);
                transducerTypeChanged = false;
                filterTypeChanged = true;
            }

            // The hardware filter also depends on the signal and on the partner's frequency when
            // masked, so it is compared with the current filter and rewritten when the derived
            // value differs even without a flag.
            var hwFilter = calibrationFeatures.GetHardwareFilter(filterType, secondaryFilterType, transducerType,
                                                                 currentSignalType,
                                                                 IsSlaveSignal ? theOtherChannel.frequency : frequency);
            if (filterTypeChanged || hwFilter != audiometerControl[hardwareOutputIndex].Filter.Filter)
            {
                audiometerControl[hardwareOutputIndex].Filter.Filter = hwFilter;
                audiometerControl[hardwareOutputIndex].Filter.Apply();
                filterTypeChanged = false;
            }
            // These flags are cleared only after all writes, so an exception earlier leaves them
            // set and the next Update repeats those steps.
            updating = false;
            outputTransducerChanged = false;
            signalTypeChanged = false;
        }

        /// <summary>
        /// Masked signals make this channel follow its partner for calibration and signal source.
        /// </summary>
        internal bool IsSlaveSignal
        {
            get
            {
                return signalType == SignalType.Masked_Left
                    || signalType == SignalType.Masked_Right;
            }
        }

        /// <summary>
        /// Returns the calibration value at the current frequency or, when multi-frequency
        /// interpolation is active, a log-weighted blend of the two neighbours. Example: weight
        /// 0.415 with neighbour values 100 and 104 gives 0.415 × 100 + 0.585 × 104 = 102.34.
        /// </summary>
        private double CalculateHardwareCalibration()
        {
            // We want to use multi frequency and the frequency is not calibrated and is within the multiFrequency interval
            if (audiometer.UseMultiFrequency && multiFrequencyInterpolationFactor > 0)
            {
                var lo = calibrationValues.GetCalibrationValue(outputTransducer, currentSignalType, multiFrequencyLow,
                                                               currentFilterType);
                var hi = calibrationValues.GetCalibrationValue(outputTransducer, currentSignalType, multiFrequencyHigh,
                                                               currentFilterType);
                return multiFrequencyInterpolationFactor * lo + (1 - multiFrequencyInterpolationFactor) * hi;
            }
            return calibrationValues.GetCalibrationValue(outputTransducer, currentSignalType, currentFrequency, currentFilterType);
        }

        /// <summary>
        /// Marks every hardware setting as changed and the calibration as stale, so the next Update
        /// rewrites everything. It does not touch levelModeChanged.
        /// </summary>
        public void UpdateAll()
        {
            frequencyChanged = true;
            signalTypeChanged = true;
            outputTransducerChanged = true;
            toneSwitchModeChanged = true;
            transducerTypeChanged = true;
            filterTypeChanged = true;
            extendedRangeChanged = true;
            levelChanged = true;
            calibrationUpdated = false;
        }

        /// <summary>
        /// Diagnostic dump of the settings, one per line.
        /// </summary>
        public override string ToString()
        {
            return String.Join("\n", new[]
            {
                "HardwareChannel:",
                "extendedRangeMode: " + ExtendedRangeMode,
                "levelMode: " + levelMode,
                "signalType: " + signalType,
                "outputTransducer: " + outputTransducer,
                "transducerType: " + transducerType,
                "filterType: " + filterType,
                "secondaryFilterType: " + secondaryFilterType,
                "toneSwitchMode: " + toneSwitchMode,
                "actualToneSwitchMode: " + actualToneSwitchMode,
                "privateToneSwitch: " + privateToneSwitch,
                "toneSwitch: " + toneSwitch,
                "level: " + level,
            });
        }

        /// <summary>
        /// Raised by SetHardwareOutputIndex; a masked partner subscribes to it through
        /// UpdateSignalType.
        /// </summary>
        internal event OutputIndexChangedDelegate OutputIndexChanged;

        /// <summary>
        /// Reports -150 while a wave signal is not playing; otherwise it adds the input calibration
        /// offset to the meter reading.
        /// </summary>
        private void VuMeterUpdate(double vuMeterLevel)
        {
            if (VuMeterData == null)
            {
                return;
            }
            if (isWaveSignal && !waveFileHandler.Running)
            {
                VuMeterData(-150);
            }
            else
            {
                VuMeterData(vuMeterLevel + inputCalibrationOffset);
            }
        }

        /// <summary>
        /// Records the pulse state even while muted, so the next unmute reports it; the event is
        /// raised only while unmuted.
        /// </summary>
        private void Pulse_ToneSwitchPulseChange(bool pulseStatus)
        {
            soundOnStatus = pulseStatus;
            if (SoundChange != null && !isMuted)
            {
                SoundChange(pulseStatus);
            }
        }

        /// <summary>
        /// Forwards amplitude modulation pulse changes only while unmuted.
        /// </summary>
        private void Pulse_AmPulseChange(bool pulseStatus)
        {
            if (AmPulseChange != null && !isMuted)
            {
                AmPulseChange(pulseStatus);
            }
        }

        /// <summary>
        /// When the partner gets a new output, the signal setup is redone on the next Update so
        /// MasterChannel points to the new index; losing the output (-1) is ignored.
        /// </summary>
        private void OnOtherOutputIndexChanged(HardwareChannel hardwareChannel, int index)
        {
            if (index != -1)
            {
                signalTypeChanged = true;
            }
        }

        /// <summary>
        /// Only takes effect while muted; it marks the signal routing for redoing so the next
        /// Update acquires a new input.
        /// </summary>
        public void ResetHardwareInputIndex()
        {
            if (!isMuted)
            {
                return;
            }
            signalTypeChanged = true;
            hardwareInputIndex = -1;
        }

        public int Frequency
        {
            get { return frequency; }
            // Limits depend on frequency, so the calibration is marked stale and the change is
            // pushed when unmuted.
            set
            {
                if (frequency == value)
                {
                    return;
                }
                frequency = value;
                frequencyChanged = true;
                calibrationUpdated = false;
                UpdateIfNecessary();
            }
        }

        /// <summary>
        /// Mutes or unmutes without asking the parent virtual channel to update the pulse settings.
        /// </summary>
        public void SetMute(bool mute)
        {
            updatePulseSettings = false;
            Mute = mute;
            updatePulseSettings = true;
        }

        public bool Mute
        {
            get { return isMuted; }
            // Not running: it throws if a measurement other than an AudiometerCalibration is
            // active, and otherwise returns without change.
            set
            {
                if (!virtualChannel.Audiometer.Running)
                {
                    var measurement = virtualChannel.Audiometer.ActiveMeasurement;
                    if (measurement != null && !(measurement is AudiometerCalibration))
                    {
                        throw new MeasurementRunningException("This is not the current active IMeasurement");
                    }
                    return;
                }
                // Muting always reports sound off and stops internal wave playback, even when the
                // channel is already muted.
                if (value)
                {
                    SoundChange(false);
                    if (signalType == SignalType.Ltass_From_File || signalType == SignalType.Ten_Noise)
                    {
                        waveFileHandler.Stop(this);
                    }
                }
                if (isMuted == value)
                {
                    return;
                }
                // Update runs before isMuted is cleared, so the hardware is fully set up before
                // sound is enabled.
                if (!value)
                {
                    Update();
                }
                isMuted = value;
                if (!isMuted && updatePulseSettings)
                {
                    virtualChannel.UpdatePulse(this);
                }
                if (hardwareOutputIndex >= 0)
                {
                    // On unmute the delay comes before the hardware mute write; on mute it comes
                    // after.
                    if (!value)
                    {
                        Thread.Sleep(MuteSleepTime);
                    }
                    audiometerControl[hardwareOutputIndex].ToneSwitch.Mute = value;
                    if (value)
                    {
                        Thread.Sleep(MuteSleepTime);
                    }
                }
                // Restores the tone switch that UpdateOutputTransducer turned off while moving to
                // a new output.
                if (updateToneSwitch)
                {
                    ToneSwitch = true;
                }
                // After unmuting, sound is reported on only when an output transducer is set and
                // the switch or pulse state is on.
                if (!value)
                {
                    SoundChange(outputTransducer != OutputTransducer.Off && soundOnStatus);
                }
            }
        }

        internal FilterType FilterType
        {
            get { return filterType; }
            // A change marks the calibration stale, because calibration lookups use the filter
            // chosen from it.
            set
            {
                if (filterType == value)
                {
                    return;
                }
                filterType = value;
                filterTypeChanged = true;
                calibrationUpdated = false;
                UpdateIfNecessary();
            }
        }

        internal SecondaryFilterType SecondaryFilterType
        {
            get { return secondaryFilterType; }
            // Only the hardware filter is flagged; calibration is not marked stale.
            set
            {
                if (secondaryFilterType == value)
                {
                    return;
                }
                secondaryFilterType = value;
                filterTypeChanged = true;
                UpdateIfNecessary();
            }
        }

        public LevelMode LevelMode
        {
            get { return levelMode; }
            // levelModeChanged makes the next UpdateCalibration refresh the calibrated frequency
            // list.
            set
            {
                if (levelMode == value)
                {
                    return;
                }
                levelMode = value;
                levelModeChanged = true;
                UpdateIfNecessary();
            }
        }

        internal WaveFileMode WaveFileMode
        {
            // None while muted. Otherwise SpeechNoise uses the loaded wave file and
            // Ltass_From_File and Ten_Noise use internal sounds.
            get
            {
                if (isMuted)
                {
                    return WaveFileMode.None;
                }
                switch (signalType)
                {
                    case SignalType.SpeechNoise_Left:
                    case SignalType.SpeechNoise_Right:
                        return WaveFileMode.LoadedWaveFile;
                    case SignalType.Ltass_From_File:
                    case SignalType.Ten_Noise:
                        return WaveFileMode.InternalSound;
                    default:
                        return WaveFileMode.None;
                }
            }
        }


        /// <summary>
        /// While muted, changes stay flagged until the next unmute. Otherwise the parent virtual
        /// channel's Mute is set to true and then to false to apply them.
        /// </summary>
        private void UpdateIfNecessary()
        {
            if (isMuted)
            {
                return;
            }
            virtualChannel.Mute = true;
            virtualChannel.Mute = false;
        }

        /// <summary>
        /// Forgets both indices without touching the hardware or raising OutputIndexChanged.
        /// </summary>
        public void ResetHardwareChannel()
        {
            hardwareOutputIndex = -1;
            hardwareInputIndex = -1;
        }

        /// <summary>
        /// The partner channel used for masking; masked signals require it to be set.
        /// </summary>
        public HardwareChannel TheOtherChannel
        {
            set { theOtherChannel = value; }
        }

        private readonly Audiometer audiometer;
        private readonly VirtualChannel virtualChannel;
        private HardwareChannel theOtherChannel;
        private readonly IInputControl inputControl;
        private readonly IOutputControl outputControl;
        private readonly ICalibrationReader calibrationValues;
        private readonly IAudiometerControl audiometerControl;
        private readonly WaveFileHandler waveFileHandler;
        private readonly IHardwareIndexProvider hardwareIndexProvider;
        internal bool IsWaveSignal
        {
            get { return isWaveSignal; }
        }

        /// <summary>
        /// Sets up the hardware depending on the signal type
        /// </summary>
        private void UpdateSignalType()
        {
            // The handler is removed before a masked case adds it again, so repeated updates never
            // subscribe twice.
            if (theOtherChannel != null)
            {
                theOtherChannel.OutputIndexChanged -= OnOtherOutputIndexChanged;
            }
            var output = outputControl[hardwareOutputIndex];
            if (SignalType != SignalType.Off)
            {
                // Reset first; only the wave signal cases set a wave file mode again.
                audiometer.WaveFileMode = WaveFileMode.None;
                switch (signalType)
                {
                    case SignalType.LTASS_Left:
                    case SignalType.LTASS_Right:
                    case SignalType.LTASS_Binaural:
                    case SignalType.LTASS_NoSwitch:
                    case SignalType.HFLTASS_Left:
                    case SignalType.HFLTASS_Right:
                        // The offset comes from the standard's speech reserved range for the
                        // transducer. The same offset selects the input index and is later added
                        // to VU readings.
                        inputCalibrationOffset = 9 - standard.GetSpeechReservedRange(transducerType);
                        hardwareInputIndex = hardwareIndexProvider.GetInputIndex(signalType, inputCalibrationOffset);
                        inputControl[hardwareInputIndex].Input = EnumConverter.GetInput(signalType);
                        audiometer.SetInputCalibration(signalType, audiometer.GetInputCalibration(signalType));
                        output.Signal.InputChannel = inputControl[hardwareInputIndex];
                        output.Signal.SignalType = HardwareControl.Hardware.SignalType.LTASS;
                        vuMeter.SetAnalogInput(inputControl[hardwareInputIndex], output);
                        vuMeter.Active = true;
                        break;
                    case SignalType.Masked_Left:
                        // The masked output takes its source from the partner's output, and
                        // calibration uses the partner's frequency and signal type.
                        // OutputIndexChanged keeps MasterChannel current when the partner moves.
                        currentFilterType = GetCalibrationFilter();
                        currentFrequency = theOtherChannel.Frequency;
                        currentSignalType = theOtherChannel.SignalType;
                        theOtherChannel.OutputIndexChanged += OnOtherOutputIndexChanged;
                        output.Signal.MasterChannel = theOtherChannel.HardwareOutputIndex;
                        output.Signal.SignalType = HardwareControl.Hardware.SignalType.Masked;
                        vuMeter.Active = false;
                        vuMeter.SetAnalogInput(null, null);
                        hardwareInputIndex = -1;
                        break;
                    case SignalType.Masked_Right:
                        currentFilterType = GetCalibrationFilter();
                        currentFrequency = theOtherChannel.Frequency;
                        currentSignalType = theOtherChannel.SignalType;
                        theOtherChannel.OutputIndexChanged += OnOtherOutputIndexChanged;
                        output.Signal.MasterChannel = theOtherChannel.HardwareOutputIndex;
                        output.Signal.SignalType = HardwareControl.Hardware.SignalType.Masked_Right;
                        vuMeter.Active = false;
                        vuMeter.SetAnalogInput(null, null);
                        hardwareInputIndex = -1;
                        break;
                    // SpeechNoise plays the loaded wave file. The hardware signal type is found by
                    // name, ignoring case; Enum.Parse throws ArgumentException when no member has
                    // that name.
                    case SignalType.SpeechNoise_Left:
                    case SignalType.SpeechNoise_Right:
                        audiometer.WaveFileMode = audiometer.LoadedWaveFileMode;
                        vuMeter.SetWaveFileInput(EnumConverter.GetSignal(signalType), output);
                        audiometer.SetInputCalibration(signalType, audiometer.GetInputCalibration(signalType));
                        output.Signal.SignalType = (HardwareControl.Hardware.SignalType)Enum.Parse(typeof(HardwareControl.Hardware.SignalType), signalType.ToString(), true);
                        vuMeter.Active = true;
                        hardwareInputIndex = -1;
                        break;
                    case SignalType.Ltass_From_File:
                        // Requires ILTASS data support. The internal sound is loaded and playback
                        // starts at once with its own gain.
                        if (!IltassData.IsSupported)
                        {
                            throw new NotSupportedException("SpeechNoise ILTASS is not supported.");
                        }
                        audiometer.WaveFileMode = WaveFileMode.InternalSound;
                        output.Signal.SignalType = HardwareControl.Hardware.SignalType.LoadWave;
                        audiometer.LoadWaveStreamInternalSound(IltassData.Stream);
                        waveFileHandler.Gain = 1.97;
                        waveFileHandler.Start(new[] { this });
                        vuMeter.Active = false;
                        vuMeter.SetAnalogInput(null, null);
                        hardwareInputIndex = -1;
                        break;
                    case SignalType.Ten_Noise:

                        // The noise stream is chosen by transducer type and plays at unit gain.
                        var tenNoiseStream = TenNoiseFiles.GetTenNoise(transducerType);
                        audiometer.WaveFileMode = WaveFileMode.InternalSound;
                        output.Signal.SignalType = HardwareControl.Hardware.SignalType.LoadWave;
                        audiometer.LoadWaveStreamInternalSound(tenNoiseStream);
                        waveFileHandler.Gain = 1;
                        waveFileHandler.Start(new[] { this });
                        vuMeter.Active = false;
                        vuMeter.SetAnalogInput(null, null);
                        hardwareInputIndex = -1;
                        break;
                    default:
                        // Other signals map through EnumConverter, which must be assigned before
                        // Update reaches this case.
                        output.Signal.SignalType = EnumConverter.GetSignal(signalType);
                        vuMeter.Active = false;
                        vuMeter.SetAnalogInput(null, null);
                        hardwareInputIndex = -1;
                        break;
                }
            }
            else // SignalType.Off
            {
                // SignalType.Off switches the hardware signal off when an output exists and frees
                // the input.
                if (hardwareOutputIndex >= 0)
                {
                    output.Signal.SignalType = HardwareControl.Hardware.SignalType.Off;
                }
                vuMeter.Active = false;
                hardwareInputIndex = -1;
            }
        }

        /// <summary>
        /// Moves the channel to the output that matches the current transducer. Pulse handlers are
        /// moved with it, a tone switch that was on is released on the old output, and the old
        /// output is reset to a neutral state.
        /// </summary>
        private void UpdateOutputTransducer()
        {
            var oldOutputIndex = hardwareOutputIndex;
            transducerTypeChanged = true;

            // Pulse events from the old output must stop reaching this channel before a new output
            // is attached.
            if (oldOutputIndex >= 0)
            {
                audiometerControl[oldOutputIndex].Pulse.ToneSwitchPulseChange -= Pulse_ToneSwitchPulseChange;
                audiometerControl[oldOutputIndex].Pulse.AmPulseChange -= Pulse_AmPulseChange;
                audiometerControl[oldOutputIndex].Pulse.PulseMode = PulseMode.Off;
                audiometerControl[oldOutputIndex].Pulse.Apply();
            }
            if (outputTransducer != OutputTransducer.Off)
            {
                // The index provider receives the current index along with the transducer. The
                // extended range mode and hardware flag are then recomputed for the transducer.
                SetHardwareOutputIndex(hardwareIndexProvider.GetOutputIndex(outputTransducer, hardwareOutputIndex));
                audiometerControl[hardwareOutputIndex].Pulse.ToneSwitchPulseChange += Pulse_ToneSwitchPulseChange;
                audiometerControl[hardwareOutputIndex].Pulse.AmPulseChange += Pulse_AmPulseChange;
                ExtendedRangeMode = standard.GetExtendedRangeMode(transducerType);
                usedExtendedRange = FindExtendedRange();
            }
            else
            {
                if (hardwareOutputIndex >= 0)
                {
                    // The Off transducer is written to the hardware by name before the output is
                    // released.
                    outputControl[hardwareOutputIndex].Output = (HardwareControl.Hardware.OutputTransducer)Enum.Parse(typeof(HardwareControl.Hardware.OutputTransducer), outputTransducer.ToString());
                }
                SetHardwareOutputIndex(-1);
            }
            if (oldOutputIndex != hardwareOutputIndex)
            {
                // Turns off the tone switch on the old output by briefly pointing
                // hardwareOutputIndex at it in Normal mode. This also clears both switch fields,
                // so updateToneSwitch is set to turn the switch on again at the new output on the
                // next Mute call.
                if (privateToneSwitch)
                {
                    var oldNewOutputIndex = hardwareOutputIndex;
                    var oldNewToneSwitchMode = toneSwitchMode;
                    hardwareOutputIndex = oldOutputIndex;
                    toneSwitchMode = ToneSwitchMode.Normal;
                    ToneSwitch = false;
                    hardwareOutputIndex = oldNewOutputIndex;
                    toneSwitchMode = oldNewToneSwitchMode;
                    updateToneSwitch = true;
                }
                // The released output gets maximum attenuation, no transducer, no signal or
                // master, tone switch off and an unweighted filter. UpdateAll makes the new output
                // receive every setting.
                if (oldOutputIndex >= 0)
                {
                    UpdateAll();
                    var oldOutput = outputControl[oldOutputIndex];
                    oldOutput.AttenuatorLevel = 120;
                    oldOutput.CalibrationLevel = 35;
                    oldOutput.Output = HardwareControl.Hardware.OutputTransducer.Off;
                    oldOutput.Signal.MasterChannel = 0;
                    oldOutput.Signal.SignalType = HardwareControl.Hardware.SignalType.Off;
                    var oldAudiometerOutput = audiometerControl[oldOutputIndex];
                    oldAudiometerOutput.ToneSwitch.SetToneSwitchAndMode(false, ToneSwitchMode.Normal);
                    oldAudiometerOutput.Filter.Coupler = Coupler.None;
                    oldAudiometerOutput.Filter.Filter = HardwareControl.Audiometer.FilterType.Unweighted;
                    oldAudiometerOutput.Filter.Apply();
                }
            }
        }

        /// <summary>
        /// Every index change is announced so a masked partner can re-target its master channel.
        /// </summary>
        private void SetHardwareOutputIndex(int value)
        {
            hardwareOutputIndex = value;
            if (OutputIndexChanged != null)
            {
                OutputIndexChanged(this, hardwareOutputIndex);
            }
        }

        /// <summary>
        /// Rebuilds calibrationInfo for the current transducer, signal, frequency and filter. It
        /// interpolates when multi-frequency is on and the frequency is not calibrated, and falls
        /// back to fixed HLS limits when uncalibrated with an HLS filter.
        /// </summary>
        private void UpdateCalibration()
        {
            calibrationUpdated = true;

            // Check if we use a slave channel
            var channel = IsSlaveSignal ? theOtherChannel : this;
            currentFilterType = GetCalibrationFilter();
            try
            {
                // With no transducer, limits are -20 to 120 under an HLS filter and otherwise all
                // zero.
                if (transducerType == TransducerType.Off)
                {
                    calibrationInfo = IsHlsFilter() ? GetHlsCalibrationInfo(channel.signalType, channel.frequency, currentFilterType) : new CalibrationInfo(channel.signalType, channel.frequency, currentFilterType, 0, 0, 0, 0, 0);
                    return;
                }

                multiFrequencyInterpolationFactor = 0;
                // Reading CalibratedFrequencies refreshes the calibratedFrequencies cache; only
                // that side effect is needed here.
                if (outputTransducerChanged || signalTypeChanged || levelModeChanged)
                {
                    var cal = CalibratedFrequencies;
                }
                // We want to use multi frequency and the frequency is not calibrated and is within the multiFrequency interval
                if (audiometer.UseMultiFrequency && !calibratedFrequencies.Contains(frequency) && calibratedFrequencies.Count > 1)
                {
                    calibrationInfo = MakeMultiFrequencyCalculation(channel.signalType, channel.frequency);
                }
                else
                {
                    calibrationInfo = standard.GetAudiometerStandardValue(channel.signalType, transducerType, channel.frequency, currentFilterType, audiometer.FreeFieldMode, freeFieldAngle);
                }
            }
            catch (NotCalibratedException e)
            {
                // An HLS secondary filter tolerates missing calibration with fixed limits;
                // otherwise the parent channel is muted and the error rethrown.
                if (IsHlsFilter())
                {
                    calibrationInfo = GetHlsCalibrationInfo(channel.signalType, channel.frequency, currentFilterType);
                }
                else
                {
                    calibrationUpdated = false;
                    virtualChannel.Mute = true;
                    throw new NotCalibratedException(e.Message);
                }
            }
            catch (Exception e)
            {
                calibrationUpdated = false;
                virtualChannel.Mute = true;
                throw new ArgumentException("Unable to update calibration info. " + e.GetType() + ". " + e.Message, e);
            }
            levelModeChanged = false;
        }

        /// <summary>
        /// Both hearing loss simulation variants count as HLS for the calibration fallbacks.
        /// </summary>
        private bool IsHlsFilter()
        {
            return secondaryFilterType == SecondaryFilterType.HearingLossSimulation
                || secondaryFilterType == SecondaryFilterType.HearingLossSimulation_VideoTests;
        }

        /// <summary>
        /// The filter used for calibration lookups depends on the transducer type as well as the
        /// filter type.
        /// </summary>
        internal FilterType GetCalibrationFilter()
        {
            return calibrationFeatures.GetCalibrationFilter(filterType, transducerType);
        }

        internal FreeFieldMode GetFreeFieldMode()
        {
            return audiometer.FreeFieldMode;
        }

        /// <summary>
        /// Blends the standard values of the two calibrated neighbours by log frequency. Both
        /// neighbours must be in the calibrated list. A missing side keeps its bound of 0 or 30000,
        /// which fails this check unless the list holds that value.
        /// </summary>
        private CalibrationInfo MakeMultiFrequencyCalculation(SignalType signal, int multiFrequency)
        {
            var freeFieldMode = GetFreeFieldMode();
            FindNeighborFrequencies(signal, multiFrequency, freeFieldMode);
            if (!calibratedFrequencies.Contains(multiFrequencyLow))
            {
                throw new NotCalibratedException("Unable to use multifrequencies. " + multiFrequencyLow + "Hz is not calibrated");
            }
            if (!calibratedFrequencies.Contains(multiFrequencyHigh))
            {
                throw new NotCalibratedException("Unable to use multifrequencies. " + multiFrequencyHigh + "Hz is not calibrated");
            }

            var lo = standard.GetAudiometerStandardValue(signal, transducerType, multiFrequencyLow, currentFilterType, freeFieldMode, freeFieldAngle);
            var hi = standard.GetAudiometerStandardValue(signal, transducerType, multiFrequencyHigh, currentFilterType, freeFieldMode, freeFieldAngle);
            // Example: neighbours 1000 and 2000 Hz with target 1500 Hz give (3.30103 - 3.17609) /
            // (3.30103 - 3.00000) = 0.415. A target at the low neighbour gives 1 and one at the
            // high neighbour gives 0.
            multiFrequencyInterpolationFactor = (Math.Log10(multiFrequencyHigh) - Math.Log10(multiFrequency)) / (Math.Log10(multiFrequencyHigh) - Math.Log10(multiFrequencyLow));

            // All five values use the same weights. A minimum of -10 dB HL at 1000 Hz and -5 at
            // 2000 Hz gives 0.415 × -10 + 0.585 × -5 = -7.075 at 1500 Hz.
            var hlSplConversion = multiFrequencyInterpolationFactor * lo.HlSplConversion + (1 - multiFrequencyInterpolationFactor) * hi.HlSplConversion;
            var minLevelHL = multiFrequencyInterpolationFactor * lo.MinLevelHL + (1 - multiFrequencyInterpolationFactor) * hi.MinLevelHL;
            var maxLevelHL = multiFrequencyInterpolationFactor * lo.MaxLevelHL + (1 - multiFrequencyInterpolationFactor) * hi.MaxLevelHL;
            var minLevelSPL = multiFrequencyInterpolationFactor * lo.MinLevelSPL + (1 - multiFrequencyInterpolationFactor) * hi.MinLevelSPL;
            var maxLevelSPL = multiFrequencyInterpolationFactor * lo.MaxLevelSPL + (1 - multiFrequencyInterpolationFactor) * hi.MaxLevelSPL;

            return new CalibrationInfo(signal, multiFrequency, currentFilterType, hlSplConversion, minLevelHL, maxLevelHL, minLevelSPL, maxLevelSPL);
        }

        /// <summary>
        /// Scans the standard's calibration entries for the signal and keeps the nearest
        /// frequencies on each side. With entries 500, 1000 and 2000 and target 1500, the result is
        /// low 1000 and high 2000.
        /// </summary>
        private void FindNeighborFrequencies(SignalType signal, int frequency, FreeFieldMode freeFieldMode)
        {
            multiFrequencyLow = 0;
            multiFrequencyHigh = 30000;
            // Bekesv signals share one set of entries per transducer: Bekesv_Left for HDA200,
            // HDA300 and DD450, and Bekesv_NoSwitch otherwise. Only the neighbour search uses this
            // mapping.
            if (signal == SignalType.Bekesv_Left
                || signal == SignalType.Bekesv_NoSwitch
                || signal == SignalType.Bekesv_Right)
            {
                switch (transducerType)
                {
                    case TransducerType.HDA200:
                    case TransducerType.HDA300:
                    case TransducerType.DD450:
                        signal = SignalType.Bekesv_Left;
                        break;
                    default:
                        signal = SignalType.Bekesv_NoSwitch;
                        break;
                }
            }

            var freqs = standard.GetCalibrationInfo(transducerType, freeFieldMode, freeFieldAngle);
            foreach (var calibrationInfo in freqs)
            {
                if (calibrationInfo.Signal != signal)
                {
                    continue;
                }
                // An entry equal to the target counts as the low neighbour.
                if (calibrationInfo.Frequency > frequency)
                {
                    if (calibrationInfo.Frequency < multiFrequencyHigh)
                    {
                        multiFrequencyHigh = calibrationInfo.Frequency;
                    }
                }
                else
                {
                    if (calibrationInfo.Frequency > multiFrequencyLow)
                    {
                        multiFrequencyLow = calibrationInfo.Frequency;
                    }
                }
            }
        }

        /// <summary>
        /// Computes limits for an arbitrary frequency like UpdateCalibration, but returns them
        /// instead of caching them. Interpolation here needs more than one calibrated frequency.
        /// </summary>
        private CalibrationInfo GetCurrentCalibrationInfo(int frequency)
        {
            HardwareChannel channel;
            if (IsSlaveSignal)
            {
                channel = theOtherChannel;
                frequency = theOtherChannel.frequency;
            }
            else
            {
                channel = this;
            }
            var filter = GetCalibrationFilter();
            var savedInterpolationFactor = multiFrequencyInterpolationFactor;
            var savedMultiFrequencyLow = multiFrequencyLow;
            var savedMultiFrequencyHigh = multiFrequencyHigh;
            try
            {
                if (transducerType == TransducerType.Off)
                {
                    return IsHlsFilter() ? GetHlsCalibrationInfo(channel.signalType, frequency, filter) : new CalibrationInfo(channel.signalType, frequency, filter, 0, 0, 0, 0, 0);
                }
                multiFrequencyInterpolationFactor = 0;

                // We want to use multi frequency and the frequency is not calibrated and is within the multiFrequency interval
                if (audiometer.UseMultiFrequency && !calibratedFrequencies.Contains(frequency) && calibratedFrequencies.Count > 1)
                {
                    return MakeMultiFrequencyCalculation(channel.signalType, frequency);
                }
                return standard.GetAudiometerStandardValue(channel.signalType,             transducerType, frequency, filter, audiometer.FreeFieldMode, freeFieldAngle);
            }
            catch (NotCalibratedException e)
            {
                // With an HLS secondary filter, a missing calibration yields fixed limits of -20
                // to 120 in both HL and SPL.
                if (IsHlsFilter())
                {
                    return new CalibrationInfo(SignalType.LTASS_Binaural, 0, currentFilterType, 0, -20, 120, -20, 120);
                }
                virtualChannel.Mute = true;
                throw new NotCalibratedException(e.Message);
            }
            catch (Exception e)
            {
                virtualChannel.Mute = true;
                throw new ArgumentOutOfRangeException("Unable to update calibration info. " + e.GetType() + ". " + e.Message);
            }
            finally
            {
                multiFrequencyInterpolationFactor = savedInterpolationFactor;
                multiFrequencyLow = savedMultiFrequencyLow;
                multiFrequencyHigh = savedMultiFrequencyHigh;
            }
        }

        /// <summary>
        /// A microphone change redoes the routing for these four LTASS types. The change is applied
        /// at once when the audiometer is running and the channel is unmuted.
        /// </summary>
        private void OnMicrophoneChanged(SignalType microphone)
        {
            switch (signalType)
            {
                case SignalType.LTASS_Binaural:
                case SignalType.LTASS_NoSwitch:
                case SignalType.HFLTASS_Left:
                case SignalType.HFLTASS_Right:
                    signalTypeChanged = true;
                    if (audiometer.Running && !isMuted)
                    {
                        Update();
                    }
                    break;
            }
        }

        private string Identity
        {
            // Builds a name from the audiometer number, which virtual channel owns this channel,
            // and whether it is the first, second or any other hardware channel of that virtual
            // channel.
            get
            {
                var lockName = "Aud" + audiometer.AudiometerNumber;
                if (audiometer.VirtualChannel1 == virtualChannel)
                {
                    lockName += "Vch1";
                }
                else
                {
                    lockName += "Vch2";
                }
                if (virtualChannel.HardwareChannel1 == this)
                {
                    lockName += "Hch1";
                }
                else if (virtualChannel.HardwareChannel2 == this)
                {
                    lockName += "Hch2";
                }
                else
                {
                    lockName += "Hch3";
                }
                return lockName;
            }
        }

        /// <summary>
        /// When false, levels below the minimum pass the Level check.
        /// </summary>
        public bool CheckMinLevel { private get; set; }

        public event SoundChangeDelegate AmPulseChange;

        /// <summary>
        /// Ignored without an assigned output.
        /// </summary>
        public void SetHearingLossLevel(int frequency, double level)
        {
            if (hardwareOutputIndex < 0)
            {
                return;
            }
            audiometerControl[hardwareOutputIndex].Filter.SetHearingLossLevel(frequency, level);
        }

        public bool PrivateToneSwitch
        {
            get { return privateToneSwitch; }
            // Changes the hardware-side switch state and soundOnStatus without writing to the
            // hardware or to the reported ToneSwitch value.
            set
            {
                privateToneSwitch = value;
                soundOnStatus = toneSwitchMode == ToneSwitchMode.Reverse ? !value : value;
            }
        }

        /// <summary>
        /// Changes only the reported switch value, without touching the hardware.
        /// </summary>
        internal bool PublicToneSwitch
        {
            set { toneSwitch = value; }
        }

        /// <summary>
        /// Releases the output, drops the input index and disconnects the VU meter.
        /// </summary>
        internal void Stop()
        {
            ResetHardwareOutputIndex();
            hardwareInputIndex = -1;
            vuMeter.Active = false;
            vuMeter.SetAnalogInput(null, null);
        }

        /// <summary>
        /// Pushes the reported switch value to the hardware again, setting the hardware-side state
        /// to match it.
        /// </summary>
        internal void TriggerToneSwitch()
        {
            ToneSwitch = toneSwitch;
        }

        /// <summary>
        /// Added to the requested level in the Level setter when the limits differ, and always in
        /// Update; a change flags the level for rewriting.
        /// </summary>
        private double extraLevel;

        internal double ExtraLevel
        {
            set
            {
                if (extraLevel == value)
                {
                    return;
                }
                extraLevel = value;
                levelChanged = true;
            }
        }

        /// <summary>
        /// Set by the Output setter from the calibration reader and passed to every standard
        /// lookup.
        /// </summary>
        private int freeFieldAngle;

        /// <summary>
        /// Forces the signal routing to be redone on the next Update.
        /// </summary>
        internal void TriggerSignalUpdate()
        {
            signalTypeChanged = true;
        }

        /// <summary>
        /// Derives the hardware extended range flag from the mode: Allowed uses the request,
        /// AlwaysOn gives true and AlwaysOff gives false. Any other mode throws. The flag is always
        /// marked for writing.
        /// </summary>
        private bool FindExtendedRange()
        {
            extendedRangeChanged = true;
            switch (ExtendedRangeMode)
            {
                case ExtendedRangeMode.Allowed:
                    return extendedRange;
                case ExtendedRangeMode.AlwaysOn:
                    return true;
                case ExtendedRangeMode.AlwaysOff:
                    return false;
                default:
                    throw new ArgumentException("Extented range mode invalid.");
            }
        }
        /// <summary>
        /// Fixed HLS limits: no HL-to-SPL conversion and a range of -20 to 120 in both HL and SPL.
        /// </summary>
        private static CalibrationInfo GetHlsCalibrationInfo(SignalType signalType, int frequency, FilterType filterType)
        {
            return new CalibrationInfo(signalType, frequency, filterType, 0, -20, 120, -20, 120);
        }
    }
}
