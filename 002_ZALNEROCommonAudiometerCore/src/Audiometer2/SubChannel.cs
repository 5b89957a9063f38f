/*
 * Drives one hardware output of a channel. It resolves calibration for the current signal,
 * frequency, filter and transducer, picks hardware output and input indexes, and writes signal,
 * level, filter and pulse settings to the hardware controls. FindCalibration has to run before the
 * level and calibration writes, because MaxLevel, UpdateLevel and UpdateCalibration read the
 * calibrationInfo and calibrationDamping it stores. AssignChannel and AssignInputChannel take
 * their indexes from the shared index provider, and the Update methods then address the hardware
 * by Index. Changing Index raises OutputIndexChanged, which switches the old hardware channel off
 * and moves the pulse event subscriptions to the new one.
 */
namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    using System;
    using System.Linq;
    using Calibration;
    using Extentions;
    using GeneralHardware;
    using GeneralHardware.Audiometer;
    using GeneralHardware.Audiometer.Calibration;
    using HardwareControl;
    using HardwareControl.Audiometer;
    using HardwareControl.Hardware;
    using FilterType = GeneralHardware.Audiometer.FilterType;
    using OutputTransducer = GeneralHardware.Audiometer.OutputTransducer;
    using SignalType = GeneralHardware.Audiometer.SignalType;

    /// <summary>
    /// This class contains information about speaker, volume, signal, frequency and filter.
    /// </summary>
    internal class SubChannel : IHardwareResourceUser
    {
        #region Fields

        private readonly SignalState signalState;
        private readonly IOutputControl outputControl;
        private readonly IAudiometerControl audiometerControl;
        private readonly ICalibrationReader calibrationReader;
        private readonly IAudiometerStandard audiometerStandard;
        private readonly IHardwareIndexProvider hardwareIndexProvider;
        private readonly Channel channel;
        /// <summary>
        /// Set by FindCalibration. It holds the HL and SPL level limits and the HL-to-SPL
        /// conversion that MaxLevel, MinLevel and GetCalibrationDamping read.
        /// </summary>
        private CalibrationInfo calibrationInfo;
        /// <summary>
        /// The output calibration level that UpdateCalibration writes. NaN marks a missing
        /// calibration and a negative value an invalid one; UpdateCalibration throws on either.
        /// </summary>
        private double calibrationDamping;
        private readonly CalibrationFeatures calibrationFeatures;
        private readonly InputAdjust inputAdjust;
        /// <summary>
        /// Set by AssignChannel when a hardware output was obtained, and cleared by UnMute. While
        /// it is set, the resource-user Mute property reports false without any further checks.
        /// </summary>
        private bool channelAssigned;
        private readonly EnumConverter enumConverter;
        private readonly IAudiometerSettings audiometerSettings;
        private readonly IInputControl inputControl;
        private readonly IVuMeter vuMeter;

        /// <summary>
        /// Shared by all instances; UpdateSignal uses it to map general signal types to hardware
        /// signal types.
        /// </summary>
        private static readonly SignalConverter signalConverter = new SignalConverter();

        #endregion

        #region Constructors

        public SubChannel(
            Channel channel,
            IHardwareIndexProvider hardwareIndexProvider,
            IHardwareControl hardwareControl,
            ICalibrationReader calibrationReader,
            IAudiometerStandard audiometerStandard,
            SignalState signalState,
            CalibrationFeatures calibrationFeatures,
            InputAdjust inputAdjust,
            EnumConverter enumConverter,
            IAudiometerSettings audiometerSettings)
        {
            this.channel = channel;
            this.hardwareIndexProvider = hardwareIndexProvider;
            this.calibrationReader = calibrationReader;
            this.audiometerStandard = audiometerStandard;
            this.signalState = signalState;
            this.calibrationFeatures = calibrationFeatures;
            this.inputAdjust = inputAdjust;
            this.enumConverter = enumConverter;
            this.audiometerSettings = audiometerSettings;
            outputControl = hardwareControl.GetControlInterface<IOutputControl>();
            inputControl = hardwareControl.GetControlInterface<IInputControl>();
            audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
            // Goes through the forwarding accessor below, so the empty handler is added to the
            // shared signal state's event.
            SignalTypeChanged += () => { };
            // The VU meter feeds channel.OnVuMeter. UpdateSignal switches it on only for mic and
            // wave-file signals.
            vuMeter = audiometerControl.NewVuMeter();
            if (channel != null)
            {
                vuMeter.VuMeterData += channel.OnVuMeter;
            }

            if (hardwareIndexProvider != null)
            {
                // Passes itself as an IHardwareResourceUser, whose Mute and hardware index members
                // this class implements.
                hardwareIndexProvider.AddResourceUser(this);
            }

            // From here on, every index change made through SetOutputChannel turns off the old
            // hardware channel and rewires the pulse events (see ChangePulseChannel).
            OutputIndexChanged += ChangePulseChannel;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// -1 means no analog input is in use.
        /// </summary>
        public int HardwareInputIndex { get; private set; } = -1;

        public int HardwareOutputIndex => Index;

        /// <summary>
        /// This method is used to reset the hardware input channel index.
        /// </summary>
        public void ResetHardwareInputIndex()
        {
            // The channel-wide reset runs only when the input index actually changed, that is,
            // when it was not already -1.
            if (SetInputChannel(-1))
            {
                channel.ResetHardwareInputIndexes();
            }
        }

        /// <summary>
        /// This method is used to reset the hardware output channel index.
        /// </summary>
        public void ResetHardwareOutputIndex()
        {
            // SetOutputChannel(-1) also raises OutputIndexChanged, which turns off the hardware
            // channel used until now.
            if (SetOutputChannel(-1))
            {
                channel.ResetHardwareOutputIndexes();
            }
        }

        /// <summary>
        /// Computed in AssignInputChannel as 9 minus the standard's speech reserved range for the
        /// transducer, and passed on to the index provider.
        /// </summary>
        public int VuMeterOffset { get; private set; }

        bool IHardwareResourceUser.Mute
        {
            get
            {
                // The checks run in order. A freshly assigned channel is never muted, and a
                // channel awaiting reassignment always is. Otherwise it is muted when the channel
                // has no signal, no hardware output, or a muted hardware tone switch.
                if (channelAssigned)
                {
                    return false;
                }

                if (channel.ChannelsNeedsReassignment)
                {
                    return true;
                }

                // The || short-circuits, so the hardware indexer is reached only when Index is
                // non-negative.
                return (channel.SignalType == SignalType.None) || (Index < 0) || audiometerControl[Index].ToneSwitch.Mute;
            }
        }

        public SignalType SignalType => signalState.SignalType;

        /// <summary>
        /// The upper limit in the current level mode, lowered by ExtraLevel. For example,
        /// MaxLevelHL 120 with ExtraLevel 10 gives 110. Any other LevelMode throws.
        /// </summary>
        public double MaxLevel
        {
            get
            {
                switch (signalState.LevelMode)
                {
                    case LevelMode.SoundPressureLevel:
                        return calibrationInfo.MaxLevelSPL - ExtraLevel;
                    case LevelMode.HearingLevel:
                        return calibrationInfo.MaxLevelHL - ExtraLevel;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Unlike MaxLevel, ExtraLevel does not shift the lower limit.
        /// </summary>
        public double MinLevel
        {
            get
            {
                switch (signalState.LevelMode)
                {
                    case LevelMode.SoundPressureLevel:
                        return calibrationInfo.MinLevelSPL;
                    case LevelMode.HearingLevel:
                        return calibrationInfo.MinLevelHL;
                    default:
                        throw new ArgumentOutOfRangeException();
                }
            }
        }

        /// <summary>
        /// Derived from the transducer type in FindCalibration. Fixed20Db adds 20 dB of attenuation
        /// in UpdateLevel.
        /// </summary>
        internal ExtendedRangeMode ExtentedRangeMode { get; private set; } = ExtendedRangeMode.None;

        /// <summary>
        /// Subtracted from MaxLevel, so it also lowers the attenuator value that UpdateLevel
        /// derives from it.
        /// </summary>
        public double ExtraLevel { get; set; } = 0;

        /// <summary>
        /// The hardware output index, -1 while unassigned. It changes only through
        /// SetOutputChannel, so OutputIndexChanged always follows a change.
        /// </summary>
        public int Index { get; private set; } = -1;

        /// <summary>
        /// When Off, FindCalibration uses the fixed limits and AssignChannel chooses index -1.
        /// </summary>
        private OutputTransducer OutputTransducer { get; set; } = OutputTransducer.Off;

        public FilterType FilterType { get; private set; }

        public TransducerType TransducerType { get; private set; } = TransducerType.IpzHda200;

        internal event Action<int, int> OutputIndexChanged = (i, j) => { };

        #endregion

        #region Public Methods
        /// <summary>
        /// Only records the transducer. It takes effect when FindCalibration and AssignChannel next
        /// run.
        /// </summary>
        public void AssignOutput(OutputTransducer outputTransducer)
        {
            OutputTransducer = outputTransducer;
        }

        /// <summary>
        /// Resolves the transducer, extended range mode and filter, then uses one of four
        /// calibration sources. These are fixed limits when the output or signal is off, table
        /// values at standard frequencies, zero limits with NaN damping outside the valid range,
        /// and otherwise log-frequency interpolation between two neighbouring frequencies.
        /// </summary>
        public void FindCalibration()
        {
            var signalType = signalState.SignalType;
            var frequency = signalState.Frequency;
            var freeFieldAngle = calibrationReader.GetFreeFieldAngle(OutputTransducer);
            var freeFieldMode = signalState.FreeFieldMode;
            TransducerType = calibrationReader.GetTransducerType(OutputTransducer);
            ExtentedRangeMode = audiometerStandard.GetExtendedRangeMode(TransducerType);
            // Takes the first filter in priority order that the transducer supports for this
            // signal. If none is supported, FirstOrDefault yields the default FilterType.
            FilterType = signalState.FilterPriority.FirstOrDefault(
                type => TransducerTypeExtensions.GetSupportsFilter(TransducerType, signalType, Converter.ConvertFilter(type)));

            if ((OutputTransducer == OutputTransducer.Off) || (signalType == SignalType.None) || (signalType == SignalType.Off))
            {
                // Fixed limits (HL -20 to 140, SPL 0 to 140, conversion 0) keep MaxLevel and
                // MinLevel usable while the output is off or silent. A damping of 120 is neither
                // NaN nor negative, so UpdateCalibration accepts it.
                calibrationInfo = new CalibrationInfo(signalType, frequency, FilterType, 0, -20, 140, 0, 140);
                calibrationDamping = 120;
                return;
            }

            if (signalState.IsStandardFrequency)
            {
                calibrationInfo = audiometerStandard.GetAudiometerStandardValue(signalType, TransducerType, frequency, FilterType, freeFieldMode, freeFieldAngle);
                // calibrationInfo is assigned first because GetCalibrationDamping reads its
                // maximum level and conversion.
                calibrationDamping = GetCalibrationDamping(signalType, frequency, FilterType);
                return;
            }

            if (!signalState.WithinValidRange)
            {
                // The NaN damping defers the failure: UpdateCalibration throws
                // NotCalibratedException for this state.
                calibrationInfo = new CalibrationInfo(signalType, frequency, FilterType, 0, -20, 0, 0, 0);
                calibrationDamping = double.NaN;
                return;
            }

            var lowFrequency = signalState.MultiFrequencyLow;
            var highFrequency = signalState.MultiFrequencyHigh;
            var lowCalibrationInfo = audiometerStandard.GetAudiometerStandardValue(signalType, TransducerType, lowFrequency, FilterType, freeFieldMode, freeFieldAngle);
            // A NaN conversion at either neighbour means that frequency isn't calibrated, so
            // interpolation is refused.
            if (double.IsNaN(lowCalibrationInfo.HlSplConversion))
            {
                throw new NotCalibratedException(string.Format("Unable to use multifrequencies. {0}Hz is not calibrated", lowFrequency));
            }

            var highCalibrationInfo = audiometerStandard.GetAudiometerStandardValue(signalType, TransducerType, highFrequency, FilterType, freeFieldMode, freeFieldAngle);
            if (double.IsNaN(highCalibrationInfo.HlSplConversion))
            {
                throw new NotCalibratedException(string.Format("Unable to use multifrequencies. {0}Hz is not calibrated", highFrequency));
            }

            // The weights come from log-frequency distance. For neighbours 1000 and 2000 Hz and
            // frequency 1500 Hz, lowCoeff = (3.301 - 3.176) / 0.301 ≈ 0.415 and highCoeff ≈ 0.585.
            var lowCoeff = (Math.Log10(highFrequency) - Math.Log10(frequency)) / (Math.Log10(highFrequency) - Math.Log10(lowFrequency));
            var highCoeff = 1 - lowCoeff;
            calibrationInfo = new CalibrationInfo(
                signalType,
                frequency,
                FilterType,
                (lowCoeff * lowCalibrationInfo.HlSplConversion) + (highCoeff * highCalibrationInfo.HlSplConversion),
                (lowCoeff * lowCalibrationInfo.MinLevelHL) + (highCoeff * highCalibrationInfo.MinLevelHL),
                (lowCoeff * lowCalibrationInfo.MaxLevelHL) + (highCoeff * highCalibrationInfo.MaxLevelHL),
                (lowCoeff * lowCalibrationInfo.MinLevelSPL) + (highCoeff * highCalibrationInfo.MinLevelSPL),
                (lowCoeff * lowCalibrationInfo.MaxLevelSPL) + (highCoeff * highCalibrationInfo.MaxLevelSPL));

            // Both lookups run after calibrationInfo holds the interpolated values. Each therefore
            // subtracts the interpolated maximum and conversion from its own frequency's
            // calibration value, and the weighted sum is rounded to 2 decimals.
            var lowCalibrationDamping = GetCalibrationDamping(signalType, lowFrequency, FilterType);
            var highCalibrationDamping = GetCalibrationDamping(signalType, highFrequency, FilterType);
            calibrationDamping = Math.Round((lowCoeff * lowCalibrationDamping) + (highCoeff * highCalibrationDamping), 2);
        }

        public void AssignChannel()
        {
            // The current Index is passed to the provider along with the transducer.
            // channelAssigned becomes true only when a non-negative index comes back.
            var newIndex = (OutputTransducer == OutputTransducer.Off) ? -1 : hardwareIndexProvider.GetOutputIndex(OutputTransducer, Index);
            SetOutputChannel(newIndex);
            channelAssigned = Index >= 0;
        }

        public void AssignInputChannel()
        {
            var signalType = signalState.SignalType;
            // For example, a reserved range of 3 gives an offset of 6. Only analog speech signals
            // get an input index; every other signal gets -1.
            VuMeterOffset = 9 - audiometerStandard.GetSpeechReservedRange(TransducerType);
            HardwareInputIndex = signalType.IsAnalogeSpeech() ? hardwareIndexProvider.GetInputIndex(signalType, VuMeterOffset) : -1;
        }

        /// <summary>
        /// Returns whether Index changed. An unchanged index raises no event, so the current
        /// channel's pulse subscriptions and hardware state stay as they are.
        /// </summary>
        private bool SetOutputChannel(int newIndex)
        {
            if (newIndex == Index)
            {
                return false;
            }

            var old = Index;
            Index = newIndex;
            OutputIndexChanged(old, newIndex);
            return true;
        }

        /// <summary>
        /// Returns whether the input index changed. Unlike the output, no event is raised.
        /// </summary>
        private bool SetInputChannel(int newIndex)
        {
            if (newIndex == HardwareInputIndex)
            {
                return false;
            }

            HardwareInputIndex = newIndex;
            return true;
        }

        public void TurnOff()
        {
            if (Index >= 0)
            {
                TurnOff(Index);
            }
        }

        /// <summary>
        /// Only forgets the input index. Unlike ResetHardwareInputIndex, it does not reset the
        /// channel's hardware input indexes.
        /// </summary>
        public void TurnOffInput()
        {
            HardwareInputIndex = -1;
        }

        private void TurnOff(int index)
        {
            // Forces the tone switch off in continuous mode and stops pulsing, then calls Apply as
            // the other pulse writers do.
            var channel = audiometerControl[index];
            channel.ToneSwitch.SetToneSwitchAndMode(false, ToneSwitchMode.Continuous);
            channel.Pulse.PulseMode = PulseMode.Off;
            channel.Pulse.Apply();
        }

        /// <summary>
        /// This method and the Update methods address the hardware by Index without the check
        /// TurnOff makes, so they rely on an output having been assigned.
        /// </summary>
        public void Mute()
        {
            audiometerControl[Index].ToneSwitch.Mute = true;
        }

        public void UnMute()
        {
            audiometerControl[Index].ToneSwitch.Mute = false;
            // Clearing channelAssigned makes the resource-user Mute property fall back to its full
            // set of checks.
            channelAssigned = false;
        }

        public void UpdateOutput()
        {
            // The calibration reader maps the logical transducer to a hardware output.
            outputControl[Index].Output = calibrationReader.GetOutputTransducer(OutputTransducer);
        }

        public void UpdateCalibration()
        {
            // NaN comes from frequencies outside the valid range or a NaN calibration value. A
            // negative damping throws CalibrationInvalidException instead, and neither case writes
            // anything.
            if (double.IsNaN(calibrationDamping))
            {
                throw new NotCalibratedException(string.Format(
                    "Not calibrated at: {0}, {1}Hz, {2}, {3}",
                    signalState.SignalType,
                    signalState.Frequency,
                    TransducerType,
                    FilterType));
            }

            if (calibrationDamping < 0)
            {
                throw new CalibrationInvalidException(string.Format(
                    "Calibration is invalid at: SignalType={0}, frequency={1}, transducer={2}, filterType={3}",
                    signalState.SignalType,
                    signalState.Frequency,
                    TransducerType,
                    FilterType));
            }

            outputControl[Index].CalibrationLevel = calibrationDamping;
        }

        public void UpdateSignal(int index, int masterIndex, SignalMode signalMode)
        {
            // The master channel always plays its own signal. Other indexes play a copy or an
            // inverted copy when signalMode asks for one.
            var signalType = GetSignalType(index == masterIndex ? SignalMode.Direct : signalMode);
            var hardwareSignalType = signalConverter[signalType];
            var output = outputControl[Index];
            var signalControl = output.Signal;
            // Each hardware type gets its own setup. Any type without a setup turns the VU meter
            // off.
            switch (hardwareSignalType)
            {
                case HardwareControl.Hardware.SignalType.MicSignal:
                    {
                        SetupHardwareInput(signalType, signalControl, output);
                        break;
                    }
                case HardwareControl.Hardware.SignalType.Duplicate:
                case HardwareControl.Hardware.SignalType.DuplicateInvert:
                    {
                        SetupDuplicateInvert(index, masterIndex, signalControl);
                        break;
                    }
                case HardwareControl.Hardware.SignalType.PureTone:
                    {
                        SetupWarble(signalControl);
                        break;
                    }
                case HardwareControl.Hardware.SignalType.WaveFile:
                case HardwareControl.Hardware.SignalType.WaveFilePlayback:
                    {
                        SetupWavefile(hardwareSignalType, output);
                        break;
                    }
                default:
                    {
                        vuMeter.Active = false;
                        break;
                    }
            }

            // Written after the per-type setup, including when SetupHardwareInput returned early
            // because there is no input index.
            signalControl.SignalType = hardwareSignalType;
        }

        public void UpdateFrequency()
        {
            // A frequency of 0 leaves the hardware frequency unchanged.
            if (signalState.Frequency != 0)
            {
                outputControl[Index].Signal.Frequency = signalState.Frequency;
            }
        }

        public void UpdateFilter(SecondaryFilterType secondaryFilterType)
        {
            // Transducer, coupler and the hardware filter (from filter, secondary filter,
            // transducer, signal and frequency) are all set first, and Apply then sends them
            // together.
            var tempAudiometerChannel = audiometerControl[Index];
            tempAudiometerChannel.Filter.TransducerType = TransducerType;
            tempAudiometerChannel.Filter.Coupler = CalibrationFeatures.GetCoupler(TransducerType);
            tempAudiometerChannel.Filter.Filter = calibrationFeatures.GetHardwareFilter(
                FilterType,
                secondaryFilterType,
                TransducerType,
                signalState.SignalType,
                signalState.Frequency);
            tempAudiometerChannel.Filter.Apply();
        }

        public void UpdateExtentedRange(bool extendedRange)
        {
            outputControl[Index].ExtentedRange = extendedRange;
        }

        public void UpdateLevel(double level)
        {
            // The attenuator value is the distance below MaxLevel. With MaxLevel 120 and level 70
            // it is 50, and 70 when the transducer's mode is Fixed20Db.
            var attenuatorLevel = MaxLevel - level;
            if (ExtentedRangeMode == ExtendedRangeMode.Fixed20Db)
            {
                attenuatorLevel += 20;
            }

            outputControl[Index].AttenuatorLevel = attenuatorLevel;
        }

        public void UpdateToneSwitchMode(ToneSwitchMode toneSwitchMode)
        {
            audiometerControl[Index].ToneSwitch.Mode = toneSwitchMode;
        }

        public void UpdatePulse(PulseMode pulseMode, IPulseSettings pulseSettings)
        {
            // All pulse parameters are set from the settings before the single Apply call.
            var tempPulse = audiometerControl[Index].Pulse;
            tempPulse.PulseMode = pulseMode;
            tempPulse.PulseType = pulseSettings.PulseType;
            tempPulse.PulseOnTime = pulseSettings.OnTime;
            tempPulse.PulseOffTime = pulseSettings.OffTime;
            tempPulse.PulseDelayTime = pulseSettings.PulseDelayTime;
            tempPulse.AmPulseLevel = pulseSettings.AmPulseLevel;
            tempPulse.Apply();
        }

        public void UpdateAmPulse(bool amPulseOn)
        {
            // Unlike UpdatePulse, no Apply follows this write.
            audiometerControl[Index].Pulse.AmPulseOn = amPulseOn;
        }

        public override string ToString()
        {
            return $"{OutputTransducer} {Index} {signalState.SignalType}";
        }

        /// <summary>
        /// Forwards subscriptions to the shared signal state, so handlers fire on that object's
        /// signal type changes.
        /// </summary>
        public event Action SignalTypeChanged
        {
            add { signalState.SignalTypeChanged += value; }
            remove { signalState.SignalTypeChanged -= value; }
        }        
        #endregion

        #region Private Methods

        /// <summary>
        /// The damping is the calibration value minus the top of the range in the active mode, with
        /// the HL-to-SPL conversion added in HL. For example, HL mode with value 110, MaxLevelHL
        /// 100 and conversion 7.5 gives 2.5. It reads calibrationInfo, so that must already be set.
        /// </summary>
        private double GetCalibrationDamping(SignalType signalType, int frequency, FilterType filterType)
        {
            var calibrationValue = calibrationReader.GetCalibrationValue(OutputTransducer, signalType, frequency, filterType);
            double conversion, maxLevel;
            if (signalState.LevelMode == LevelMode.HearingLevel)
            {
                conversion = calibrationInfo.HlSplConversion;
                maxLevel = calibrationInfo.MaxLevelHL;
            }
            else
            {
                conversion = 0;
                maxLevel = calibrationInfo.MaxLevelSPL;
            }

            return calibrationValue - (maxLevel + conversion);
        }
        /// <summary>
        /// Raised only from the pulse of the current hardware output; ChangePulseChannel rewires
        /// the source whenever Index changes.
        /// </summary>
        public event Action<bool> ToneSwitchPulse = i => { };
        public event Action<bool> AmPulse = i => { };
        private void OnToneSwitchPulse(bool pulseStatus)
        {
            ToneSwitchPulse(pulseStatus);
        }
        private void OnAmPulse(bool pulseStatus)
        {
            AmPulse(pulseStatus);
        }

        private void ChangePulseChannel(int oldIndex, int newIndex)
        {
            // The old hardware channel is turned off before its handlers are removed. The output
            // left behind is therefore silent and no longer reports pulses here.
            if (oldIndex >= 0)
            {
                var tempPulse = audiometerControl[oldIndex].Pulse;
                TurnOff(oldIndex);
                tempPulse.ToneSwitchPulseChange -= OnToneSwitchPulse;
                tempPulse.AmPulseChange -= OnAmPulse;
            }

            if (newIndex >= 0)
            {
                var tempPulse = audiometerControl[newIndex].Pulse;
                tempPulse.ToneSwitchPulseChange += OnToneSwitchPulse;
                tempPulse.AmPulseChange += OnAmPulse;
            }
        }

        private SignalType GetSignalType(SignalMode signalMode)
        {
            // Duplicate and Invert map to the Copy and Invert signal types; any other mode throws.
            switch (signalMode)
            {
                case SignalMode.Direct:
                    return signalState.SignalType;
                case SignalMode.Duplicate:
                    return SignalType.Copy;
                case SignalMode.Invert:
                    return SignalType.Invert;
                default:
                    throw new ArgumentOutOfRangeException(nameof(signalMode));
            }
        }

        private void SetupWarble(ISignalControl signalControl)
        {
            signalControl.WarbleFrequency = audiometerSettings.WarbleFrequency;
            signalControl.WarbleIntensity = audiometerSettings.WarbleIntensity;
        }

        private void SetupDuplicateInvert(int index, int masterIndex, ISignalControl signalControl)
        {
            // Rejects index 0 or below, copying to itself, and a missing master before the
            // hardware is pointed at the master channel.
            if (index <= 0)
            {
                throw new ArgumentOutOfRangeException("index");
            }

            if (index == masterIndex)
            {
                throw new ArgumentException("Signal cannot be copied to itself");
            }

            if (masterIndex < 0)
            {
                throw new ArgumentException("UpdateSignal, masterIndex not set");
            }

            signalControl.MasterChannel = masterIndex;
            vuMeter.Active = false;
        }

        private void SetupHardwareInput(SignalType signalType, ISignalControl signalControl, IOutput output)
        {
            // Without an input index, no input is configured and the VU meter state is left
            // unchanged.
            if (HardwareInputIndex == -1)
            {
                return;
            }

            // The input source is selected and its calibration updated before the input is
            // attached to the signal and to the VU meter.
            inputControl[HardwareInputIndex].Input = enumConverter.GetInput(signalType);
            inputAdjust.UpdateInputCalibration(signalType);
            signalControl.InputChannel = inputControl[HardwareInputIndex];
            vuMeter.SetAnalogInput(inputControl[HardwareInputIndex], output);
            vuMeter.Active = true;
        }

        private void SetupWavefile(HardwareControl.Hardware.SignalType signalType, IOutput output)
        {
            vuMeter.SetWaveFileInput(signalType, output);
            vuMeter.Active = true;

            // Input calibration is updated for the WaveFile type for both wave-file hardware
            // types.
            inputAdjust.UpdateInputCalibration(GeneralHardware.Audiometer.SignalType.WaveFile);
        }

        #endregion
    }
}
