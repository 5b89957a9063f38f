/*
 * Runs the hearing test as a single measurement that the measurement logic must accept before it
 * starts. The constructor builds every component in dependency order: it gets the hardware control
 * interfaces, then the index provider and the input adjust, then the wave handler, the channels,
 * the monitors, talk-forward, talk-back and the response buttons. The running state, the pause
 * state and the RunningChanged delegate are handed to those components so they all follow the same
 * start, stop and pause. Audiometer-wide settings are written to both test channels, and each
 * write is followed by an update of that kind through the update handler. AudiometerSettings
 * answers capability queries about signals, outputs, calibrated frequencies and maximum levels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZALNERO.Common.AudiometerCore.AmbientNoise;
using ZALNERO.Common.AudiometerCore.Audiometer2.TalkForwardBack;
using ZALNERO.Common.AudiometerCore.Audiometer2.Wave;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.BitTools;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.SoundRoom;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using FilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;
using OutputTransducer = ZALNERO.Common.HardwareControl.Hardware.OutputTransducer;
using SignalType = ZALNERO.Common.HardwareControl.Hardware.SignalType;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    internal sealed class Audiometer2 : IAudiometer2
    {
        private readonly Channel channel1;
        private readonly Channel channel2;
        private readonly IMeasurementLogic measurementLogic;
        private readonly IHardwareControl hardwareControl;
        private readonly ICalibrationReader calibrationValues;
        private readonly IAudiometerStandard audiometerStandard;
        private readonly CalibrationFeatures calibrationFeatures;
        private readonly IAudiometerSettings audiometerSettings;
        private readonly IInputControl inputControl;
        private readonly IAudiometerControl audiometerControl;
        private readonly IOutputControl outputControl;
        private readonly InputAdjust inputAdjust;
        private readonly WaveFileHandler2 waveFileHandler;
        /// <summary>
        /// Holds the settings object and the ambient noise monitor registered in the constructor;
        /// GetInterface resolves requests only against these registrations.
        /// </summary>
        private readonly InterfaceProvider interfaceProvider = new InterfaceProvider();
        private readonly EnumConverter enumConverter;
        private readonly UpdateHandler updateHandler;
        private readonly IHardwareIndexProvider hardwareIndexProvider;
        private readonly RunningState runningState;
        /// <summary>
        /// Wraps runningState, and stores the inverse of IsPaused, so pause is only meaningful
        /// together with the running state.
        /// </summary>
        private readonly ActiveState activeState;

        /// <summary>
        /// Both events start with an empty handler, so they can be raised without a null check even
        /// when nobody has subscribed.
        /// </summary>
        public event EndMeasurementDelegate EndMeasurement = i => { };
        /// <summary>
        /// Passed by ref to many components, so each one can attach to the same delegate field that
        /// Start and Stop invoke.
        /// </summary>
        internal event Action<bool> RunningChanged = i => { };

        public Audiometer2(IMeasurementLogic measurementLogic, IHardwareControl hardwareControl,
            ICalibrationReader calibrationValues, IAudiometerStandard audiometerStandard,
            CalibrationFeatures calibrationFeatures, IAudiometerSettings audiometerSettings, FeatureTable hardwareFeatures,
            IAmbientNoiseMonitorFactory ambientNoiseMonitorFactory)
        {
            this.measurementLogic = measurementLogic;
            this.hardwareControl = hardwareControl;
            this.calibrationValues = calibrationValues;
            this.audiometerStandard = audiometerStandard;
            this.calibrationFeatures = calibrationFeatures;
            this.audiometerSettings = audiometerSettings;
            runningState = new RunningState(ref RunningChanged);
            activeState = new ActiveState(runningState);

            // Paused before any component is built, so none of them sees an active state until
            // Start calls Resume.
            IsPaused = true;

            interfaceProvider.RegisterInterface(audiometerSettings);

            outputControl = GetControlInterface<IOutputControl>();
            inputControl = GetControlInterface<IInputControl>();
            audiometerControl = GetControlInterface<IAudiometerControl>();
            // Must come after outputControl, inputControl and audiometerControl are assigned,
            // because CreateHardwareIndexProvider reads all three.
            hardwareIndexProvider = CreateHardwareIndexProvider();
            inputAdjust = new InputAdjust(this, hardwareIndexProvider, hardwareControl);
            waveFileHandler = WaveFileHandler2.Create(GetControlInterface<IWaveFileControl>(), hardwareFeatures,
                activeState, runningState);
            WavePlayer = waveFileHandler.CreateWavePlayer(null);

            var microphoneSense = GetControlInterface<IMicrophoneSense>();
            enumConverter = new EnumConverter(microphoneSense);
            // CreateChannel passes the current field values, so inputAdjust, waveFileHandler,
            // enumConverter and hardwareIndexProvider must already be set here or the channels
            // would get null.
            channel1 = CreateChannel(0);
            channel2 = CreateChannel(1);

            // A third channel at index -1 that is not exposed as Channel1 or Channel2;
            // talk-forward uses it, and the update handler refreshes it together with the two test
            // channels.
            Channel potentialSpeechAudiometryChannel3 = CreateChannel(-1);
            // Each test channel is linked to the other as its partner, and the third channel gets
            // a DummyChannel in that role.
            channel1.Initialize(channel2);
            channel2.Initialize(channel1);
            potentialSpeechAudiometryChannel3.Initialize(new DummyChannel());

            // The update handler reads the pause flag through a lambda, so it always sees the
            // current value rather than a copy taken here.
            updateHandler = new UpdateHandler(() => IsPaused, new[] {channel1, channel2, potentialSpeechAudiometryChannel3});

            Monitor1 = Monitor.CreateMonitor(hardwareControl, 1, ref RunningChanged);
            Monitor2 = Monitor.CreateMonitor(hardwareControl, 2, ref RunningChanged);

            MonitorOutput = MonitorOutputFacade.CreateMain(audiometerControl, ref RunningChanged);
            AssistantMonitorOutput = MonitorOutputFacade.CreateAssistant(audiometerControl, ref RunningChanged);

            // The LockedTalkBack hardware feature chooses between a plain and a locked talk-back
            // implementation.
            TalkBack = CreateTalkBack(hardwareFeatures, GetControlInterface<ITalkBackControl>());

            TalkForward = new TalkForward(this, potentialSpeechAudiometryChannel3, microphoneSense, hardwareFeatures,
                runningState);

            TalkForwardIntercom = new TalkForwardIntercom(audiometerControl, microphoneSense, hardwareIndexProvider,
                inputAdjust, enumConverter, inputControl, AssistantMonitorOutput, runningState);

            LeftPatientResponse = new SinglePatientResponse(true, audiometerControl, ref RunningChanged);
            RightPatientResponse = new SinglePatientResponse(false, audiometerControl, ref RunningChanged);

            // Without a factory, an unsupported monitor is registered instead, so GetInterface for
            // the ambient noise monitor still finds an instance.
            IAmbientNoiseMonitor ambientNoiseMonitor = ambientNoiseMonitorFactory != null
                ? ambientNoiseMonitorFactory.Create(hardwareIndexProvider, ref RunningChanged)
                : new UnsupportedAmbientNoiseMonitor();

            interfaceProvider.RegisterInterface(ambientNoiseMonitor);
        }

        #region IMeasurement

        public int MeasurementId
        {
            get { return 65538; }
        }

        public Type GetInterfaceType
        {
            get { return typeof (IAudiometer2); }
        }

        public bool GetFeatureSupported(string name)
        {
            // Always false, whatever name is asked for.
            return false;
        }

        public bool Running { get; private set; }

        public void Start()
        {
            // If the measurement logic refuses, for example because another measurement is active,
            // Start throws and no state or hardware is changed.
            if (!measurementLogic.RequestStart(this))
            {
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);
            }
            Running = true;
            // The hardware is reset before RunningChanged(true) fires, so listeners start from
            // default values; the full update then pushes the channel state onto that baseline.
            ResetAllHardware();

            RunningChanged(true);
            updateHandler.Update(UpdateType.All);

            // Resume clears the pause state that the constructor or Stop set, and pushes a further
            // update while running.
            Resume();
        }

        public void Stop()
        {
            // Calling Stop twice, or before Start, does nothing.
            if (!Running)
                return;
            RunningChanged(false);

            channel1.Stop();
            channel2.Stop();
            // The hardware reset is skipped when the connection is gone, but the channels, the
            // measurement logic and the wave handler are still stopped.
            if (hardwareControl.Connected)
            {
                ResetAllHardware();
            }

            measurementLogic?.StopMeasurement(this);
            waveFileHandler.Stop();
            Running = false;
            IsPaused = true;
        }

        #endregion

        #region IAudiometer

        public IChannel Channel1
        {
            get { return channel1; }
        }

        public IChannel Channel2
        {
            get { return channel2; }
        }

        /// <summary>
        /// The getter reads only channel1, because the setter always writes the same value to both
        /// channels; the other audiometer-wide properties below follow the same pattern.
        /// </summary>
        public int Frequency
        {
            get { return channel1.Frequency; }
            set
            {
                channel1.Frequency = value;
                channel2.Frequency = value;
                updateHandler.Update(UpdateType.Frequency);
            }
        }

        public IEnumerable<FilterType> FilterPriority
        {
            get { return channel1.FilterPriority; }
            set
            {
                channel1.FilterPriority = value;
                channel2.FilterPriority = value;
                updateHandler.Update(UpdateType.Filter);
            }
        }

        public LevelMode LevelMode
        {
            get { return channel1.LevelMode; }
            set
            {
                channel1.LevelMode = value;
                channel2.LevelMode = value;
                updateHandler.Update(UpdateType.LevelMode);
            }
        }

        public FreeFieldMode FreeFieldMode
        {
            get { return channel1.FreeFieldMode; }
            set
            {
                channel1.FreeFieldMode = value;
                channel2.FreeFieldMode = value;
                updateHandler.Update(UpdateType.FreeFieldMode);
            }
        }

        public IInputAdjust InputAdjust
        {
            get { return inputAdjust; }
        }

        public IMonitor2 Monitor1 { get; }

        public IMonitor2 Monitor2 { get; }

        public IMonitorOutput MonitorOutput { get; }

        public IMonitorOutput AssistantMonitorOutput { get; }

        public ITalkBack TalkBack { get; }

        public ITalkForward TalkForward { get; }

        public ITalkForwardIntercom TalkForwardIntercom { get; }

        public IWavePlayer WavePlayer { get; }

        public ISinglePatientResponse LeftPatientResponse { get; }

        public ISinglePatientResponse RightPatientResponse { get; }

        /// <summary>
        /// Only the flag changes and no update is sent; channels and the update handler read the
        /// flag through their lambdas.
        /// </summary>
        public void Pause()
        {
            if (IsPaused)
                return;

            IsPaused = true;
        }

        public void Resume()
        {
            if (!IsPaused)
                return;

            IsPaused = false;

            // runningState is used here as a boolean, so a Resume before Start sends no update.
            if (runningState)
            {
                updateHandler.Update(UpdateType.None);
            }
        }

        public bool IsPaused
        {
            get { return !activeState; }
            private set { activeState.IsActive = !value; }
        }

        #endregion

        #region IInterfaceProvider

        public T GetInterface<T>()
        {
            return interfaceProvider.GetInterface<T>();
        }

        #endregion


        /// <summary>
        /// These predicates nest: NeedsMute covers CalibrationCanChange, which covers
        /// ChannelCanChange. For example, UpdateType.Frequency gives false here but true from
        /// CalibrationCanChange and from NeedsMute.
        /// </summary>
        public static bool ChannelCanChange(UpdateType updateType)
        {
            return updateType.AnyBitsSet(UpdateType.Output);
        }

        public static bool InputChannelCanChange(UpdateType updateType)
        {
            return updateType.AnyBitsSet(UpdateType.Signal);
        }

        public static bool CalibrationCanChange(UpdateType updateType)
        {
            return ChannelCanChange(updateType) ||
                   updateType.AnyBitsSet(UpdateType.Signal | UpdateType.Frequency | UpdateType.Filter |
                                       UpdateType.FreeFieldMode);
        }

        /// <summary>
        /// Adds tone-switch mode, AM pulse, pulse settings and extended range to the
        /// calibration-relevant changes.
        /// </summary>
        public static bool NeedsMute(UpdateType updateType)
        {
            return CalibrationCanChange(updateType) || updateType.AnyBitsSet(UpdateType.ToneSwitchMode |
                                                                         UpdateType.AmPulse |
                                                                         UpdateType.PulseSettings |
                                                                         UpdateType.ExtendedRange);
        }

        private T GetControlInterface<T>()
        {
            return hardwareControl.GetControlInterface<T>();
        }

        private Channel CreateChannel(int index)
        {
            return new Channel(index, hardwareControl, audiometerSettings, calibrationValues, audiometerStandard,
                hardwareIndexProvider, enumConverter, calibrationFeatures, inputAdjust, waveFileHandler, () => IsPaused, ref RunningChanged);
        }

        /// <summary>
        /// Puts every input, output and audiometer channel into fixed default values, with inputs
        /// and outputs disconnected, the tone switch muted and continuous, and pulse off.
        /// </summary>
        private void ResetAllHardware()
        {
            for (int i = 0; i < inputControl.NumberOfInputChannels; i++)
            {
                inputControl[i].Input = MicrophoneInput.None;
            }

            for (int i = 0; i < outputControl.NumberOfOutputChannels; i++)
            {
                var output = outputControl[i];
                output.AttenuatorLevel = 120;
                output.CalibrationLevel = 35;
                output.ExtentedRange = false;
                output.Output = OutputTransducer.None;
                output.Signal.SignalType = SignalType.None;
            }

            for (int i = 0; i < audiometerControl.NumberOfAudiometerChannels; i++)
            {
                var channel = audiometerControl[i];
                var toneSwitch = channel.ToneSwitch;
                toneSwitch.Mute = true;
                toneSwitch.SetToneSwitchAndMode(false, ToneSwitchMode.Cont);
                var filter = channel.Filter;
                filter.Coupler = Coupler.None;
                filter.Filter = ZALNERO.Common.HardwareControl.Audiometer.FilterType.None;
                filter.TransducerType = TransducerType.None;
                // Filter properties are set first and committed together by Apply; the pulse block
                // below works the same way.
                filter.Apply();
                var pulse = channel.Pulse;
                pulse.AmPulseLevel = 5;
                pulse.AmPulseOn = false;
                pulse.PulseMode = PulseMode.Mono;
                pulse.PulseOnTime = 500;
                pulse.PulseOffTime = 500;
                pulse.PulseDelayTime = 0;
                pulse.PulseType = PulseType.Rectangular;
                pulse.Apply();
            }

            foreach (var analogInput in audiometerControl.AnalogInputs)
            {
                analogInput.InputDamping = 30;
            }

            // Each monitor is reset only if the hardware provides it.
            if (audiometerControl.Monitor1 != null)
            {
                audiometerControl.Monitor1.On = false;
                audiometerControl.Monitor1.Level = 0;
            }

            if (audiometerControl.Monitor2 != null)
            {
                audiometerControl.Monitor2.On = false;
                audiometerControl.Monitor2.Level = 0;
            }
        }

        private IHardwareIndexProvider CreateHardwareIndexProvider()
        {
            // A non-empty fixed channel mapping from the output control takes priority over the
            // calibration-based index provider.
            if (outputControl.FixedChannelMapping.Any())
                return new FixedHardwareIndexProvider(outputControl.FixedChannelMapping, outputControl.NumberOfOutputChannels);
            return new HardwareIndexProvider(calibrationValues, outputControl, CountAnalogInputChannels());
        }

        private int CountAnalogInputChannels()
        {
            // Analog inputs count only when the input control supports speech; otherwise none are
            // counted, whatever AnalogInputs holds.
            return inputControl.SupportedSignals.Contains(SignalType.Speech) ? audiometerControl.AnalogInputs.Length : 0;
        }

        private ITalkBack CreateTalkBack(FeatureTable hardwareFeatures, ITalkBackControl talkBackControl)
        {
            if (!hardwareFeatures.GetFeatureValue<bool>("LockedTalkBack"))
                return new TalkBack(talkBackControl, runningState);
            return new LockedTalkBack(talkBackControl, runningState, hardwareIndexProvider, inputControl);
        }
    }
}
