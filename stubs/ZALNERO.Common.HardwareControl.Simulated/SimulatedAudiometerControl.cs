// Stand-in for the audiometer part of the device (part of the simulated hardware control): the
// tone switch, pulse and filter of every channel, the analog inputs, two monitors with their
// outputs and the VU meters keep the values last written. The supported outputs, transducer
// types and free-field speakers can be set before Connect; PressResponse raises a patient response.
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using FilterType = ZALNERO.Common.HardwareControl.Audiometer.FilterType;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.HardwareControl.Simulated
{
    /// <summary>
    /// Holds the audiometer settings as plain in-memory values that a test can read back. The
    /// control builds one channel per output channel, one input per input channel and two monitor
    /// outputs, each owning its own monitor; the second one also serves as the assistant monitor
    /// output. An input reports each InputDamping write back through its owner's
    /// InputDampningChanged event. The pulse and filter Apply methods are empty, so each setting
    /// counts as soon as it is assigned. SoundOn on a channel derives audibility from Mute,
    /// ToneSwitch and a Reverse mode.
    /// </summary>
    public class SimulatedAudiometerControl : IAudiometerControl
    {
        private readonly SimulatedAudiometerChannel[] channels;
        private readonly SimulatedAudiometerInput[] analogInputs;
        private readonly SimulatedMonitorOutput[] monitorOutputs;

        public SimulatedAudiometerControl(int outputChannels, int inputChannels, ITalkBackControl talkBack)
        {
            channels = Enumerable.Range(0, outputChannels).Select(i => new SimulatedAudiometerChannel()).ToArray();
            analogInputs = Enumerable.Range(0, inputChannels).Select(i => new SimulatedAudiometerInput(this, i)).ToArray();
            monitorOutputs = new[] { new SimulatedMonitorOutput(outputChannels), new SimulatedMonitorOutput(outputChannels) };
            TalkBack = talkBack;
            SupportedOutputs = new[] { OutputTransducer.Off, OutputTransducer.AirLeft, OutputTransducer.AirRight, OutputTransducer.Bone };
            SupportedTypes = new[] { TransducerType.TDH39, TransducerType.DD45, TransducerType.HDA200, TransducerType.B71 };
            LinearizedTypes = new TransducerType[0];
        }

        IAudiometerChannel IAudiometerControl.this[int index] => channels[index];

        public SimulatedAudiometerChannel this[int index] => channels[index];

        public int NumberOfAudiometerChannels => channels.Length;

        IAudiometerInput[] IAudiometerControl.AnalogInputs => analogInputs;

        public SimulatedAudiometerInput[] AnalogInputs => analogInputs;

        IMonitorControl IAudiometerControl.Monitor1 => Monitor1;

        IMonitorControl IAudiometerControl.Monitor2 => Monitor2;

        public SimulatedMonitor Monitor1 => monitorOutputs[0].Monitor;

        public SimulatedMonitor Monitor2 => monitorOutputs[1].Monitor;

        IMonitorOutputControl[] IAudiometerControl.MonitorOutputs => monitorOutputs;

        IMonitorOutputControl IAudiometerControl.AssistantMonitorOutput => monitorOutputs[1];

        public SimulatedMonitorOutput[] MonitorOutputs => monitorOutputs;

        public ITalkBackControl TalkBack { get; }

        public IEnumerable<OutputTransducer> SupportedOutputs { get; set; }

        public IEnumerable<TransducerType> SupportedTypes { get; set; }

        /// <summary>
        /// Transducer types the device drives with a linearized filter.
        /// </summary>
        public IEnumerable<TransducerType> LinearizedTypes { get; set; }

        public int FreeFieldSpeakers { get; set; }

        public int CountSupportedFreeField(TransducerType transducerType)
        {
            return FreeFieldSpeakers;
        }

        public bool GetSupportsFilter(TransducerType transducerType, SignalType signalType, FilterType filterType)
        {
            switch (filterType)
            {
                case FilterType.Unlinearized:
                    return true;
                case FilterType.Linearized:
                    return LinearizedTypes.Contains(transducerType);
                default:
                    return false;
            }
        }

        public IVuMeter NewVuMeter()
        {
            return new SimulatedVuMeter();
        }

        public void SetSynchronousToneSwitch(bool toneSwitch, params int[] indexes)
        {
            foreach (var index in indexes)
                channels[index].ToneSwitch.ToneSwitch = toneSwitch;
        }

        public event Action<double, int> InputDampningChanged = (level, index) => { };

        public event PatientResponseDelegate OnPatientResponse = response => { };

        public void PressResponse(PatientResponse response)
        {
            OnPatientResponse(response);
        }

        internal void NotifyInputDamping(double level, int index)
        {
            InputDampningChanged(level, index);
        }
    }

    public class SimulatedAudiometerChannel : IAudiometerChannel
    {
        IToneSwitch IAudiometerChannel.ToneSwitch => ToneSwitch;

        IPulse IAudiometerChannel.Pulse => Pulse;

        IFilter IAudiometerChannel.Filter => Filter;

        public SimulatedToneSwitch ToneSwitch { get; } = new SimulatedToneSwitch();

        public SimulatedPulse Pulse { get; } = new SimulatedPulse();

        public SimulatedFilter Filter { get; } = new SimulatedFilter();

        /// <summary>
        /// Sound reaches the output: unmuted, with the switch on (off in a reversed mode).
        /// </summary>
        public bool SoundOn => !ToneSwitch.Mute && ToneSwitch.ToneSwitch != (ToneSwitch.Mode == ToneSwitchMode.Reverse);
    }

    public class SimulatedToneSwitch : IToneSwitch
    {
        public bool Mute { get; set; } = true;

        public bool ToneSwitch { get; set; }

        public ToneSwitchMode Mode { get; set; }

        public void SetToneSwitchAndMode(bool toneSwitch, ToneSwitchMode mode)
        {
            ToneSwitch = toneSwitch;
            Mode = mode;
        }

        public void SetToneSwitchWhenDone(bool toneSwitch)
        {
            ToneSwitch = toneSwitch;
        }
    }

    public class SimulatedPulse : IPulse
    {
        public PulseMode PulseMode { get; set; }

        public PulseType PulseType { get; set; }

        public int PulseOnTime { get; set; }

        public int PulseOffTime { get; set; }

        public int PulseDelayTime { get; set; }

        public double AmPulseLevel { get; set; }

        public bool AmPulseOn { get; set; }

        public bool UseSharedPulsing { get; set; }

        /// <summary>
        /// An AM pulse rises by its modulation level above the tone; other pulses need no room.
        /// </summary>
        public double FindExtraLevel(PulseType pulseType, double amPulseLevel)
        {
            return pulseType == PulseType.AmPulse ? amPulseLevel : 0;
        }

        /// <summary>
        /// The simulated pulse takes every setting at once.
        /// </summary>
        public void Apply()
        {
        }

        public event SoundChangeDelegate ToneSwitchPulseChange = soundOn => { };

        public event SoundChangeDelegate AmPulseChange = soundOn => { };
    }

    public class SimulatedFilter : IFilter
    {
        public FilterType Filter { get; set; }

        public Coupler Coupler { get; set; }

        public TransducerType TransducerType { get; set; }

        public IDictionary<int, double> HearingLossLevels { get; } = new Dictionary<int, double>();

        public void SetHearingLossLevel(int frequency, double level)
        {
            HearingLossLevels[frequency] = level;
        }

        /// <summary>
        /// The simulated filter takes every setting at once.
        /// </summary>
        public void Apply()
        {
        }
    }

    public class SimulatedAudiometerInput : IAudiometerInput
    {
        private readonly SimulatedAudiometerControl owner;
        private readonly int index;
        private double inputDamping;

        internal SimulatedAudiometerInput(SimulatedAudiometerControl owner, int index)
        {
            this.owner = owner;
            this.index = index;
        }

        public double InputDamping
        {
            get { return inputDamping; }
            set
            {
                inputDamping = value;
                owner.NotifyInputDamping(value, index);
            }
        }

        public bool? Boost25dB { get; set; } = false;
    }

    public class SimulatedMonitor : IMonitorControl
    {
        private readonly bool[] outputs;
        private double level;

        public SimulatedMonitor(int outputChannels)
        {
            outputs = new bool[outputChannels];
        }

        public bool On { get; set; }

        public double Level
        {
            get { return level; }
            set
            {
                level = value;
                LevelChanged(value);
            }
        }

        public bool this[int output]
        {
            get { return outputs[output]; }
            set { outputs[output] = value; }
        }

        public event LevelChangedDelegate LevelChanged = level => { };
    }

    public class SimulatedMonitorOutput : IMonitorOutputControl
    {
        public SimulatedMonitorOutput(int outputChannels)
        {
            Monitor = new SimulatedMonitor(outputChannels);
        }

        IMonitorControl IMonitorOutputControl.Monitor => Monitor;

        public SimulatedMonitor Monitor { get; }

        public IEnumerable<MonitorOutput> SupportedOutputs { get; } = new[] { MonitorOutput.None, MonitorOutput.HeadsetStereo, MonitorOutput.InternalSpeakerStereo };

        public MonitorOutput Output { get; set; }

        public bool SupportsExternalInput => true;

        public int ExternalInputMask { get; set; }

        public bool SupportsMasterVolume => true;

        public double MasterVolume { get; set; }

        public bool SupportsMonitorRouting => false;

        public MonitorRouting MonitorRouting { get; set; }
    }

    public class SimulatedVuMeter : IVuMeter
    {
        public bool Active { get; set; }

        public IInput Input { get; private set; }

        public IOutput Output { get; private set; }

        public Hardware.SignalType? WaveFileSignal { get; private set; }

        public void SetAnalogInput(IInput input, IOutput output = null)
        {
            Input = input;
            Output = output;
            WaveFileSignal = null;
        }

        public void SetWaveFileInput(Hardware.SignalType signalType, IOutput output)
        {
            Input = null;
            Output = output;
            WaveFileSignal = signalType;
        }

        public event VuMeterDelegate VuMeterData = level => { };
    }

    public class SimulatedTalkBack : ITalkBackControl, IAudiometerInput
    {
        public SimulatedTalkBack(int index)
        {
            Index = index;
        }

        public bool Supported { get; set; } = true;

        public int Index { get; }

        public double Level { get; set; }

        public bool SoundOn { get; set; }

        public MicrophoneInput Input { get; set; }

        public double InputDamping { get; set; }

        public bool? Boost25dB { get; set; }

        public void SetHardwareCalibration(short offset, float gain, short thd)
        {
        }
    }
}
