/*
 * Coordinates an audiometer through the hardware control layer. The constructor fetches the
 * control interfaces and builds an index provider. It then creates two virtual channels, whose
 * real hardware channels are registered with that provider, along with monitors, talk-back,
 * talk-forward and a wave file handler. Start asks the measurement logic for permission, resets
 * every input, output and channel to defaults, pushes the warble settings, lets each hardware
 * channel write its state and then subscribes to patient responses; Stop mutes, unsubscribes and
 * resets again. Wave sources are tracked as a loaded file or internal sound, and the two may not
 * play at the same time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using ZALNERO.Common.AudiometerCore.AmbientNoise;
using ZALNERO.Common.AudiometerCore.Calibration;
using ZALNERO.Common.AudiometerCore.TalkForwardBack;
using ZALNERO.Common.CommonTools;
using ZALNERO.Common.CommonTools.InterfaceTools;
using ZALNERO.Common.CommonTools.StreamTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;
using ZALNERO.Common.GeneralHardware.SoundRoom;
using ZALNERO.Common.HardwareControl;
using ZALNERO.Common.HardwareControl.Audiometer;
using ZALNERO.Common.HardwareControl.Hardware;
using FilterType = ZALNERO.Common.GeneralHardware.Audiometer.FilterType;
using OutputTransducer = ZALNERO.Common.GeneralHardware.Audiometer.OutputTransducer;
using SignalType = ZALNERO.Common.GeneralHardware.Audiometer.SignalType;

namespace ZALNERO.Common.AudiometerCore
{
    internal class Audiometer : IAudiometer, IMeasurement
    {
        /// <summary>
        /// Shared by all instances and only ever incremented, so AudiometerNumber values run 1, 2,
        /// 3 in creation order and are never reused.
        /// </summary>
        private static int audiometerCount;
        internal readonly int AudiometerNumber;
        private readonly IHardwareControl hardwareControl;
        private readonly IOutputControl outputControl;
        private readonly IAudiometerControl audiometerControl;
        private readonly ITalkBackControl talkBackControl;
        private readonly IMeasurementLogic measurementLogic;
        private readonly WaveFileHandler waveFileHandler;
        private readonly Monitor monitor1;
        private readonly Monitor monitor2;
        private readonly TalkBack talkBack;
        private readonly TalkForwardIntercom talkForwardIntercom;
        private readonly TalkForward talkForward;
        private readonly VirtualChannel virtualChannel1;
        private readonly VirtualChannel virtualChannel2;
        private readonly ICalibrationReader calibrationValues;
        private readonly CalibrationFeatures calibrationFeatures;
        /// <summary>
        /// Holds the optional interfaces handed out by GetInterface; the constructor registers the
        /// ambient noise monitor here.
        /// </summary>
        private readonly InterfaceProvider interfaceProvider = new InterfaceProvider();
        private FreeFieldMode freeFieldMode = FreeFieldMode.FreeField;
        private bool useSharedPulsing;
        private double warbleFrequency = 5.0;
        private double warbleIntensity = 5.0;
        /// <summary>
        /// Last level set for each input by SetInputCalibration; the two wave stream entries are
        /// always written together.
        /// </summary>
        private readonly Dictionary<SignalType, double> inputCalibrations;
        /// <summary>
        /// Source mode the hardware channels are using, changed only through the WaveFileMode
        /// setter; loadedWaveFileMode only records what was last loaded.
        /// </summary>
        private WaveFileMode waveFileMode;
        private WaveFileMode loadedWaveFileMode;
        /// <summary>
        /// Real hardware channels of both virtual channels, the first channel's before the
        /// second's. Built once in the constructor and used for every bulk update, stop and wave
        /// lookup.
        /// </summary>
        private readonly HardwareChannel[] allHardwareChannels;

        /// <summary>
        /// Order matters here: InputControl and outputControl must be set before
        /// GetHardwareIndexProvider, which reads them, and the index provider must exist before the
        /// ambient noise monitor, talk objects and channel registration that use it.
        /// </summary>
        public Audiometer(IMeasurementLogic newMeasurementLogic, IHardwareControl hardwareControl,
                          ICalibrationReader calibrationValues, IAudiometerStandard standard,
                          CalibrationFeatures calibrationFeatures, FeatureTable hardwareFeatures,
                          IAmbientNoiseMonitorFactory ambientNoiseMonitorFactory)
        {
            AutomaticPlayWave = true;
            AudiometerNumber = ++audiometerCount;
            this.hardwareControl = hardwareControl;
            this.calibrationValues = calibrationValues;
            this.calibrationFeatures = calibrationFeatures;

            var microphoneSense = hardwareControl.GetControlInterface<IMicrophoneSense>();
            EnumConverter = new EnumConverter(microphoneSense);
            InputControl = hardwareControl.GetControlInterface<IInputControl>();
            outputControl = hardwareControl.GetControlInterface<IOutputControl>();
            audiometerControl = hardwareControl.GetControlInterface<IAudiometerControl>();
            talkBackControl = hardwareControl.GetControlInterface<ITalkBackControl>();

            HardwareIndexProvider = GetHardwareIndexProvider();

            // A null factory, or one that returns null, falls back to an unsupported monitor, so
            // GetInterface always finds some ambient noise monitor. RunningChanged is passed by
            // reference so the created object can attach to this class's own event field.
            interfaceProvider.RegisterInterface(ambientNoiseMonitorFactory?.Create(HardwareIndexProvider, ref RunningChanged)
                                                ?? new UnsupportedAmbientNoiseMonitor());

            monitor1 = Monitor.CreateMonitor(this, hardwareControl, 1);
            monitor2 = Monitor.CreateMonitor(this, hardwareControl, 2);

            MonitorOutput = MonitorOutputFacade.CreateMain(audiometerControl, ref RunningChanged);
            AssistantMonitorOutput = MonitorOutputFacade.CreateAssistant(audiometerControl, ref RunningChanged);

            waveFileHandler = new WaveFileHandler(this, hardwareControl);
            waveFileHandler.WaveFileAtEnd += waveFileHandler_WaveFileAtEnd;

            virtualChannel1 = new VirtualChannel(this, calibrationValues, standard, calibrationFeatures);
            virtualChannel2 = new VirtualChannel(this, calibrationValues, standard, calibrationFeatures);

            // Each virtual channel's RealHardwareChannels are joined so the index provider knows
            // every channel that can claim an output.
            allHardwareChannels = virtualChannel1.RealHardwareChannels.Concat(virtualChannel2.RealHardwareChannels)
                .ToArray();

            foreach (var hardwareChannel in allHardwareChannels)
                HardwareIndexProvider.AddResourceUser(hardwareChannel);

            // Runs only once both channels exist, since each needs a reference to the other.
            VirtualChannel.SetupCrossReferences(virtualChannel1, virtualChannel2);

            measurementLogic = newMeasurementLogic;

            talkBack = CreateTalkBack(hardwareFeatures);
            talkForward = new TalkForward(this, calibrationValues, audiometerControl, microphoneSense, standard,
                                          calibrationFeatures, hardwareFeatures)
            {
                HardwareIndexProvider = HardwareIndexProvider
            };

            // The intercom exists only when an assistant monitor output exists; otherwise the
            // field stays null, and Start and Stop guard it with null checks.
            if (AssistantMonitorOutput != null)
            {
                talkForwardIntercom = new TalkForwardIntercom(this, calibrationValues, audiometerControl,
                                                              microphoneSense, standard, calibrationFeatures)
                {
                    HardwareIndexProvider = HardwareIndexProvider,
                    EnumConverter = EnumConverter,
                    InputControl = InputControl
                };
            }

            inputCalibrations = new Dictionary<SignalType, double>();
        }

        private TalkBack CreateTalkBack(FeatureTable hardwareFeatures)
        {
            // The feature table picks the variant; the locked version also gets the index provider
            // and input control.
            if (!hardwareFeatures.GetFeatureValue<bool>("LockedTalkBack"))
                return new TalkBack(talkBackControl, ref RunningChanged);

            return new LockedTalkBack(talkBackControl, ref RunningChanged, HardwareIndexProvider, InputControl);
        }

        /// <summary>
        /// Raised when the handler reports the end of the data; it blocks the calling thread for
        /// 500 ms before raising PlayBackEnded.
        /// </summary>
        private void waveFileHandler_WaveFileAtEnd()
        {
            Thread.Sleep(500);
            PlayBackEnded();
        }

        /// <summary>
        /// Returns 0 for an input that SetInputCalibration has never set.
        /// </summary>
        public double GetInputCalibration(SignalType input)
        {
            double inputLevel;
            
            return inputCalibrations.TryGetValue(input, out inputLevel) ? inputLevel : 0;
        }

        /// <summary>
        /// A null or empty name unloads the current file and records nothing as loaded. With
        /// AutomaticPlayWave on, every channel currently using a wave signal is told to update its
        /// signal so it picks up the new source at once.
        /// </summary>
        public void LoadWaveFile(string fileName, bool repeated)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                loadedWaveFileMode = WaveFileMode.None;
                waveFileHandler.LoadWaveFile(null, false);
            }
            else
            {
                loadedWaveFileMode = WaveFileMode.LoadedWaveFile;
                waveFileHandler.LoadWaveFile(fileName, repeated);
            }

            if (!AutomaticPlayWave)
                return;

            foreach (var hardwareChannel in allHardwareChannels.Where(hardwareChannel => hardwareChannel.IsWaveSignal))
                hardwareChannel.TriggerSignalUpdate();
        }

        /// <summary>
        /// Unlike LoadWaveFile, this refuses to load while internal sound is the active source.
        /// </summary>
        public void LoadWaveStream(Stream dataStream, bool repeated)
        {
            if (waveFileMode == WaveFileMode.InternalSound)
                throw new NotSupportedException("You cannot load a wave-file when internal digital sound is used as source.");

            loadedWaveFileMode = WaveFileMode.LoadedWaveFile;
            waveFileHandler.LoadWaveStream(dataStream, repeated);

            if (!AutomaticPlayWave)
                return;

            foreach (var hardwareChannel in allHardwareChannels.Where(hardwareChannel => hardwareChannel.IsWaveSignal))
                hardwareChannel.TriggerSignalUpdate();
        }

        /// <summary>
        /// Works only with manual playback. The handler receives each file's starting point in the
        /// combined stream, plus a callback that raises PlayBackStarted with an index. The combined
        /// stream is never repeated.
        /// </summary>
        public void LoadWaveFiles(IEnumerable<string> fileNames)
        {
            if (AutomaticPlayWave)
                throw new NotSupportedException("Loading multiple wave files is not supported with AutomaticPlayWave");
            loadedWaveFileMode = WaveFileMode.LoadedWaveFile;
            var stream = new MultiWaveStream(fileNames.ToArray());
            waveFileHandler.LoadWaveStream(stream, false);
            waveFileHandler.SetWaveFileStatingPoints(stream.GetStartingPoints().ToArray(), index => PlayBackStarted(index));
        }

        public T GetInterface<T>()
        {
            return interfaceProvider.GetInterface<T>();
        }

        /// <summary>
        /// Gives an empty list when there is no calibration reader. Otherwise the filter type is
        /// first mapped through the calibration features for the output's transducer type, and the
        /// frequencies are looked up with that.
        /// </summary>
        public IEnumerable<int> GetCalibratedFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType)
        {
            return calibrationValues != null ?
                       calibrationValues.GetFrequencies(output, signalType,
                          calibrationFeatures.GetCalibrationFilter(filterType, calibrationValues.GetTransducerType(output))) :
                       new List<int>();
        }

        public event PlaybackEndedDelegate PlayBackEnded = () => { };
        public event Action<int> PlayBackStarted = i => { };

        private event PatientResponseDelegate onPatientResponse = i => { };

        /// <summary>
        /// Adding always subscribes to the private event under a lock. When the handler's target
        /// object is declared in one of the two listed test namespaces, the hardware event is also
        /// subscribed at once, so responses reach that handler without calling Start.
        /// </summary>
        public event PatientResponseDelegate OnPatientResponse
        {
            add
            {
                lock (this)
                {
                    onPatientResponse += value;
                }

                switch (value.Target?.GetType().Namespace)
                {
                    case "ZALNERO.Common.UI.CalibrationUi.Test":
                    case "Seldavex.Common.CalibrationUiWpf.Test":

                        audiometerControl.OnPatientResponse += OnControlPatientResponse;

                        break;
                }
            }
            remove
            {
                lock (this)
                {
                    onPatientResponse -= value;
                }
            }
        }

        /// <summary>
        /// Turns a level into an attenuation of 30 minus the level. Microphone inputs get that
        /// attenuation plus each input's own calibration offset as damping. Wave streams get a
        /// linear gain of 10^(-attenuation/20) instead: level 30 gives 0 dB and gain 1, level 10
        /// gives 20 dB and gain 0.1. Any other input type throws.
        /// </summary>
        public void SetInputCalibration(SignalType input, double inputLevel)
        {
            var attenutionDb = 30d - inputLevel;

            switch (@input)
            {
                case SignalType.MicrophoneSingle:
                case SignalType.MicrophonePerSpeakerChannel:
                case SignalType.MicrophonePerTransducer:
                case SignalType.MicrophoneSplitSingle:
                case SignalType.CrosslinkMicrophone:
                case SignalType.SupraAuralMicrophone:

                    foreach (int index in HardwareIndexProvider.GetInputIndexes(input))
                    {
                        var calibrationOffset = HardwareIndexProvider.GetInputCalibrationOffset(index);
                        
                        // Input indexes past the end of AnalogInputs are skipped rather than
                        // written.
                        if (audiometerControl.AnalogInputs.Length <= index) continue;
                        audiometerControl.AnalogInputs[index].InputDamping = attenutionDb + calibrationOffset;
                    }

                    // Stored after the hardware is written, so GetInputCalibration reports this
                    // level even when no index was in range.
                    inputCalibrations[input] = inputLevel;

                    break;

                case SignalType.WaveStreamLeft:
                case SignalType.WaveStreamRight:

                    // One gain serves both wave channels, so left and right are recorded with the
                    // same level.
                    waveFileHandler.Gain = Math.Pow(10, -attenutionDb / 20d);

                    inputCalibrations[SignalType.WaveStreamLeft] = inputLevel;
                    inputCalibrations[SignalType.WaveStreamRight] = inputLevel;

                    break;

                default:

                    throw new ArgumentException("Input must be an analog input or wave file input");
            }
        }

        public ITalkBack TalkBack => talkBack;

        public ITalkForward TalkForward => talkForward;

        public ITalkForwardIntercom TalkForwardIntercom => talkForwardIntercom;

        public IVirtualChannel VirtualChannel1 => virtualChannel1;
        public IVirtualChannel VirtualChannel2 => virtualChannel2;

        /// <summary>
        /// The value is always stored, but it reaches the outputs only while running; Start pushes
        /// the stored value on every start.
        /// </summary>
        public double WarbleFrequency
        {
            get { return warbleFrequency; }
            set
            {
                warbleFrequency = value;

                if (!Running)
                    return;

                for (int i = 0; i < outputControl.NumberOfOutputChannels; i++)
                {
                    IOutput output = outputControl[i];
                    output.Signal.WarbleFrequency = warbleFrequency;
                    output.Signal.ApplyWarble();
                }
            }
        }

        /// <summary>
        /// Same pattern as WarbleFrequency: stored always, applied to every output only while
        /// running.
        /// </summary>
        public double WarbleIntensity
        {
            get { return warbleIntensity; }
            set
            {
                warbleIntensity = value;

                if (!Running)
                    return;

                for (int i = 0; i < outputControl.NumberOfOutputChannels; i++)
                {
                    IOutput output = outputControl[i];
                    output.Signal.WarbleIntensity = warbleIntensity;
                    output.Signal.ApplyWarble();
                }
            }
        }

        public IEnumerable<SignalType> SupportedSignals
        {
            get { return EnumConverter.GetSupportedSignalTypes(InputControl.SupportedSignals, InputControl.SupportedInputs); }
        }

        public IEnumerable<OutputTransducer> SupportedOutputs
        {
            get { return audiometerControl.SupportedOutputs; }
        }

        public int SupportedOutputChannels
        {
            get { return outputControl.NumberOfOutputChannels; }
        }

        /// <summary>
        /// Maps the output to its calibrated transducer type, then asks the hardware whether the
        /// linear filter is available for that signal; the two methods below do the same for their
        /// filters.
        /// </summary>
        public bool GetSupportsLinear(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerControl.GetSupportsFilter(calibrationValues.GetTransducerType(outputTransducer), signalType,
                HardwareControl.Audiometer.FilterType.Linear);
        }

        public bool GetSupportsNonLinear(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerControl.GetSupportsFilter(calibrationValues.GetTransducerType(outputTransducer), signalType,
                HardwareControl.Audiometer.FilterType.NonLinear);
        }

        public bool GetSupportsEquivalentFreeField(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerControl.GetSupportsFilter(calibrationValues.GetTransducerType(outputTransducer), signalType,
                HardwareControl.Audiometer.FilterType.EquivalentFreeField);
        }

        /// <summary>
        /// Can change only while stopped; setting it during a run throws.
        /// </summary>
        public bool UseSharedPulsing
        {
            get { return useSharedPulsing; }
            set
            {
                if (Running)
                    throw new MeasurementRunningException("Unable to change shared pulsing status when the audiometer is running");
                useSharedPulsing = value;
            }
        }

        public IMonitor Monitor1 => monitor1;
        public IMonitor Monitor2 => monitor2;

        public IMonitorOutput MonitorOutput { get; }
        public IMonitorOutput AssistantMonitorOutput { get; }

        public event EndMeasurementDelegate EndMeasurement;

        internal IInputControl InputControl { get; }

        /// <summary>
        /// Exchanges outputs position by position: the first hardware channels of the two virtual
        /// channels trade outputs, then the second ones do.
        /// </summary>
        public void SwapVirtualChannelOutputs()
        {
            OutputTransducer tempOutput = virtualChannel1.HardwareChannel1.Output;
            virtualChannel1.HardwareChannel1.Output = virtualChannel2.HardwareChannel1.Output;
            virtualChannel2.HardwareChannel1.Output = tempOutput;

            tempOutput = virtualChannel1.HardwareChannel2.Output;
            virtualChannel1.HardwareChannel2.Output = virtualChannel2.HardwareChannel2.Output;
            virtualChannel2.HardwareChannel2.Output = tempOutput;
        }

        /// <summary>
        /// In automatic mode, the tone switch of each wave-signal channel is turned off before the
        /// handler is stopped.
        /// </summary>
        public void StopWave()
        {
            if (AutomaticPlayWave)
                foreach (var hardwareChannel in allHardwareChannels)
                    SetStopWaveToneSwitch(hardwareChannel);
            
            waveFileHandler.StopWave();
        }

        /// <summary>
        /// Manual control only: with AutomaticPlayWave on, this method and PauseWave do nothing.
        /// </summary>
        public void PlayWave()
        {
            if (AutomaticPlayWave)
                return;

            waveFileHandler.Start(allHardwareChannels);
        }

        public void PauseWave()
        {
            if (AutomaticPlayWave)
                return;

            waveFileHandler.Pause();
        }

        public bool AutomaticPlayWave { get; set; }

        /// <summary>
        /// Raises FreeFieldModeChanged only when the value actually changes.
        /// </summary>
        public FreeFieldMode FreeFieldMode
        {
            get
            {
                return freeFieldMode;
            }

            set
            {
                if (value == freeFieldMode)
                    return;

                freeFieldMode = value;

                FreeFieldModeChanged(freeFieldMode);
            }
        }

        public bool UseMultiFrequency { get; set; }

        /// <summary>
        /// Reports every named feature as unsupported, whatever the name.
        /// </summary>
        public bool GetFeatureSupported(string name)
        {
            return false;
        }

        public bool Running { get; private set; }

        /// <summary>
        /// Does nothing if already running, and throws when the measurement logic refuses, naming
        /// the measurement that holds the hardware. Running is set before the hardware writes
        /// below, so the index provider wrapper, which reads Running through a delegate, sees the
        /// new state during them.
        /// </summary>
        public void Start()
        {
            if (Running)
                return;

            if (measurementLogic != null && !measurementLogic.RequestStart(this))
                throw new MeasurementRunningException(measurementLogic.ActiveMeasurement, this);

            Running = true;

            ResetAllHardware();

            for (int i = 0; i < outputControl.NumberOfOutputChannels; i++)
            {
                IOutput output = outputControl[i];
                output.Signal.WarbleIntensity = warbleIntensity;
                output.Signal.WarbleFrequency = warbleFrequency;
                output.Signal.ApplyWarble();
            }

            waveFileHandler.StartThreads();

            // Every channel gets UpdateAll before any channel gets Update.
            foreach (var hardwareChannel in allHardwareChannels)
                hardwareChannel.UpdateAll();

            foreach (var hardwareChannel in allHardwareChannels)
                hardwareChannel.Update();

            monitor1?.InitialUpdate();
            monitor2?.InitialUpdate();

            // Assigning the current value back makes the setters run again after the reset has
            // cleared the hardware.
            if (talkForward != null)
                talkForward.SoundOn = talkForward.SoundOn;

            if (talkForwardIntercom != null)
                talkForwardIntercom.SoundOn = talkForwardIntercom.SoundOn;

            // Subscribed last, after the hardware is set up; Stop removes it first thing after the
            // measurement logic is told.
            audiometerControl.OnPatientResponse += OnControlPatientResponse;

            RunningChanged(true);
        }

        /// <summary>
        /// Mutes and resets the hardware only while it is connected, but always stops the channels,
        /// talk-forward and the wave threads. Running stays true until the reset is done, and
        /// RunningChanged(false) is raised last.
        /// </summary>
        public void Stop()
        {
            if (!Running)
                return;

            if (hardwareControl.Connected)
            {
                virtualChannel1.Mute = true;
                virtualChannel2.Mute = true;
            }

            measurementLogic?.StopMeasurement(this);

            audiometerControl.OnPatientResponse -= OnControlPatientResponse;

            foreach (var hardwareChannel in allHardwareChannels)
                hardwareChannel.Stop();

            if (talkForward != null)
                talkForward.SoundOn = false;

            talkForwardIntercom?.TurnSoundOn(false);

            waveFileHandler.Stop();
            waveFileHandler.StopThreads();

            if (hardwareControl.Connected)
                ResetAllHardware();

            Running = false;

            RunningChanged(false);
        }

        public int MeasurementId => 65537;

        public Type GetInterfaceType => typeof(IAudiometer);

        /// <summary>
        /// Lazily expands each data set into one entry per calibrated frequency. A data set that
        /// throws NotCalibratedException yields nothing, and enumeration goes on with the next one.
        /// </summary>
        public IEnumerable<CalibrationDataSet> GetCalibrationDataSets(IEnumerable<CalibrationDataSet> calibrationDataSets)
        {
            foreach (CalibrationDataSet calibrationDataSet in calibrationDataSets)
            {
                List<int> frequencies;

                try
                {
                    frequencies = new List<int>(GetCalibratedFrequencies(calibrationDataSet.OutputTransducer,
                                                                         calibrationDataSet.SignalType,
                                                                         calibrationDataSet.FilterType));
                }
                catch (NotCalibratedException)
                {
                    continue;
                }

                foreach (int frequency in frequencies)
                    yield return CalibrationDataSet.Create(calibrationDataSet, frequency);
            }
        }

        internal void CheckHardwareForConnection()
        {
            if (!hardwareControl.Connected)
                throw new HardwareNotConnectedException();
        }

        /// <summary>
        /// Setting None recomputes the mode from the channels. Setting a source succeeds only when
        /// no source is active or the same one already is; otherwise it throws with the message for
        /// the requested source. Example: with LoadedWaveFile active, setting InternalSound throws.
        /// </summary>
        internal WaveFileMode WaveFileMode
        {
            set
            {
                string message;

                switch (value)
                {
                    case WaveFileMode.None: UpdateWaveFileMode();
                        return;

                    case WaveFileMode.LoadedWaveFile: message = "You cannot load a wave-file when internal digital sound is used as source.";
                        break;

                    case WaveFileMode.InternalSound: message = "You cannot use internal digital sound when a wave-file is used as sound source.";
                        break;

                    default: throw new ArgumentException();
                }

                if (waveFileMode == WaveFileMode.None || waveFileMode == value)
                {
                    waveFileMode = value;
                    return;
                }

                throw new NotSupportedException(message);
            }
        }

        internal WaveFileMode LoadedWaveFileMode => loadedWaveFileMode;

        /// <summary>
        /// Records InternalSound as loaded before the check, so a refused call still changes
        /// LoadedWaveFileMode. The stream is wrapped and always loaded as repeating.
        /// </summary>
        public void LoadWaveStreamInternalSound(Stream dataStream)
        {
            loadedWaveFileMode = WaveFileMode.InternalSound;

            if (waveFileMode == WaveFileMode.LoadedWaveFile)
                throw new NotSupportedException("You cannot use internal digital sound when a wave-file is used as sound source.");

            waveFileHandler.LoadWaveStream(new ConstantMemoryStream(dataStream), true);
        }

        /// <summary>
        /// Falls back to this audiometer when there is no measurement logic.
        /// </summary>
        internal IMeasurement ActiveMeasurement => measurementLogic != null ? measurementLogic.ActiveMeasurement : this;

        internal IOutputControl OutputControl => outputControl;

        internal IAudiometerControl AudiometerControl => audiometerControl;

        internal WaveFileHandler WaveFileHandler => waveFileHandler;

        /// <summary>
        /// Fetched from the hardware control on each access rather than taken from a field.
        /// </summary>
        public IMicrophoneSense MicrophoneSense => hardwareControl.GetControlInterface<IMicrophoneSense>();

        public EnumConverter EnumConverter { get; }

        internal event FreeFieldModeChangedDelgate FreeFieldModeChanged = i => { };

        /// <summary>
        /// Shared by reference with the ambient noise monitor, monitor outputs and talk-back in the
        /// constructor; Start raises it with true and Stop with false.
        /// </summary>
        internal event Action<bool> RunningChanged = i => { };

        /// <summary>
        /// Returns the full analog input count as soon as any of the five listed microphone signal
        /// types is supported, and 0 otherwise.
        /// </summary>
        private int CountAnalogInputChannels()
        {
            foreach (SignalType signalType in InputControl.SupportedSignals)
                if (signalType == SignalType.MicrophonePerSpeakerChannel ||
                    signalType == SignalType.MicrophonePerTransducer ||
                    signalType == SignalType.MicrophoneSingle ||
                    signalType == SignalType.MicrophoneSplitSingle ||
                    signalType == SignalType.CrosslinkMicrophone)
                    return audiometerControl.AnalogInputs.Length;

            return 0;
        }

        /// <summary>
        /// Puts every input, output and audiometer channel into fixed defaults: inputs off, outputs
        /// at attenuator 120 with no transducer and the signal off, tone switches muted and open,
        /// filters non-linear with no transducer, and AM pulsing off. It also stops the wave
        /// handler, zeroes talk-back and both monitors, and sets analog damping to 30, which
        /// matches an input calibration level of 0.
        /// </summary>
        private void ResetAllHardware()
        {
            for (int i = 0; i < InputControl.NumberOfInputChannels; i++)
                InputControl[i].Input = MicrophoneInput.None;

            for (int i = 0; i < outputControl.NumberOfOutputChannels; i++)
            {
                IOutput output = outputControl[i];
                output.AttenuatorLevel = 120;
                output.CalibrationLevel = 35;
                output.ExtentedRange = false;
                output.Output = HardwareControl.Hardware.OutputTransducer.None;
                output.Signal.SignalType = HardwareControl.Hardware.SignalType.Off;
            }

            for (int i = 0; i < audiometerControl.NumberOfAudiometerChannels; i++)
            {
                IAudiometerChannel audiometerChannel = audiometerControl[i];

                IToneSwitch toneSwitch = audiometerChannel.ToneSwitch;
                toneSwitch.Mute = true;
                toneSwitch.SetToneSwitchAndMode(false, ToneSwitchMode.Normal);

                IFilter filter = audiometerChannel.Filter;
                filter.Coupler = Coupler.Coupler;
                filter.Filter = HardwareControl.Audiometer.FilterType.NonLinear;
                filter.TransducerType = TransducerType.None;
                filter.Apply();

                IPulse pulse = audiometerChannel.Pulse;
                pulse.AmPulseLevel = 5;
                pulse.AmPulseOn = false;
                pulse.PulseMode = PulseMode.None;
                pulse.PulseOnTime = 500;
                pulse.PulseOffTime = 500;
                pulse.PulseDelayTime = 0;
                pulse.PulseType = PulseType.Pulsed;
            }

            waveFileHandler.Stop();

            if (talkBackControl.Supported)
                talkBackControl.Level = 0;

            foreach (IAudiometerInput audiometerInput in audiometerControl.AnalogInputs)
                audiometerInput.InputDamping = 30;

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

        private static void SetStopWaveToneSwitch(IHardwareChannel hardwareChannel)
        {
            switch (hardwareChannel.SignalType)
            {
                case SignalType.WaveStreamLeft:
                case SignalType.WaveStreamRight:

                    hardwareChannel.ToneSwitch = false;
                    break;
            }
        }

        /// <summary>
        /// ORs every channel's mode into one value; a result of Both means a loaded file and
        /// internal sound are in use together, which throws. waveFileMode keeps the combined value
        /// even when it throws.
        /// </summary>
        private void UpdateWaveFileMode()
        {
            waveFileMode = WaveFileMode.None;

            foreach (HardwareChannel hardwareChannel in allHardwareChannels)
                waveFileMode |= hardwareChannel.WaveFileMode;

            if (waveFileMode == WaveFileMode.Both)
                throw new NotSupportedException("Cannot plat wave-file at the same time as internal digital sound.");
        }

        /// <summary>
        /// Raised from the hardware event; the lock keeps raising apart from subscribing and
        /// unsubscribing.
        /// </summary>
        private void OnControlPatientResponse(PatientResponse response)
        {
            lock (this)
            {
                onPatientResponse(response);
            }
        }

        /// <summary>
        /// In automatic mode, finds each wave channel whose tone switch is effectively on and flips
        /// it once the hardware is done. Example: Normal mode with ToneSwitch true is active and
        /// gets false; SwitchedReverse with ToneSwitch false is active and gets true. Channels of a
        /// virtual channel in tone-switch slave mode are checked again with their private switch,
        /// which replaces the first result. The private switch is set to the same value.
        /// </summary>
        internal void WaveFileEnded()
        {
            if (!AutomaticPlayWave)
                return;

            var waveChannelsOn = new Dictionary<HardwareChannel, bool>();

            foreach (HardwareChannel hardwareChannel in allHardwareChannels)
                AddActiveWaveChannel(hardwareChannel, hardwareChannel.ToneSwitch, waveChannelsOn);

            CheckSlaveChannels(virtualChannel1, waveChannelsOn);
            CheckSlaveChannels(virtualChannel2, waveChannelsOn);

            foreach (var pair in waveChannelsOn)
            {
                HardwareChannel hardwareChannel = pair.Key;
                bool toneSwitch = pair.Value;

                int hardwareIndex = hardwareChannel.HardwareOutputIndex;

                if (hardwareIndex != -1)
                    audiometerControl[hardwareIndex].ToneSwitch.SetToneSwitchWhenDone(toneSwitch);

                hardwareChannel.PrivateToneSwitch = toneSwitch;
            }
        }

        /// <summary>
        /// Does nothing unless the virtual channel is in tone-switch slave mode; null entries in
        /// RealHardwareChannels are ignored.
        /// </summary>
        private static void CheckSlaveChannels(VirtualChannel virtualChannel, Dictionary<HardwareChannel, bool> waveChannelsOn)
        {
            if (!virtualChannel.ToneSwitchSlaveMode)
                return;

            foreach (HardwareChannel hardwareChannel in virtualChannel.RealHardwareChannels.Where(hardwareChannel => hardwareChannel != null))
                AddActiveWaveChannel(hardwareChannel, hardwareChannel.PrivateToneSwitch, waveChannelsOn);
        }

        /// <summary>
        /// Stores the inverted switch for an active channel; a later call for the same channel
        /// replaces the earlier value.
        /// </summary>
        private static void AddActiveWaveChannel(HardwareChannel hardwareChannel, bool toneSwitch, Dictionary<HardwareChannel, bool> waveChannelsOn)
        {
            if (!IsActiveWaveChannel(hardwareChannel, toneSwitch))
                return;

            if (waveChannelsOn.ContainsKey(hardwareChannel))
                waveChannelsOn[hardwareChannel] = !toneSwitch;
            else
                waveChannelsOn.Add(hardwareChannel, !toneSwitch);
        }

        /// <summary>
        /// A channel counts only if it has a hardware output index, a wave stream signal and a
        /// switch that is on for its mode: true in Normal, false in SwitchedReverse. Other modes
        /// never count.
        /// </summary>
        private static bool IsActiveWaveChannel(HardwareChannel hardwareChannel, bool toneSwitch)
        {
            if (hardwareChannel.HardwareOutputIndex == -1)
                return false;

            switch (hardwareChannel.SignalType)
            {
                case SignalType.WaveStreamLeft:
                case SignalType.WaveStreamRight:

                    switch (hardwareChannel.ToneSwitchMode)
                    {
                        case ToneSwitchMode.Normal: return toneSwitch;

                        case ToneSwitchMode.SwitchedReverse: return !toneSwitch;

                        default: return false; 
                    }
            }

            return false;
        }

        internal IHardwareIndexProvider HardwareIndexProvider { get; }

        /// <summary>
        /// Write-only; sends the same value to both virtual channels.
        /// </summary>
        internal bool CheckMinLevel
        {
            set
            {
                virtualChannel1.CheckMinLevel = value;
                virtualChannel2.CheckMinLevel = value;
            }
        }

        /// <summary>
        /// Uses the hardware's fixed channel mapping when it has entries; otherwise builds the
        /// mapping from calibration data, the outputs and the analog input count. Either way the
        /// result is wrapped with a delegate that reads Running each time, so the wrapper sees the
        /// live state rather than the state at construction.
        /// </summary>
        private HardwareIndexProviderRunningWrapper GetHardwareIndexProvider()
        {
            IHardwareIndexProvider provider;

            if (outputControl.FixedChannelMapping.Any())
                provider = new FixedHardwareIndexProvider(outputControl.FixedChannelMapping,
                                                          outputControl.NumberOfOutputChannels);
            else
                provider = new HardwareIndexProvider(calibrationValues,
                                                     outputControl, CountAnalogInputChannels());

            return new HardwareIndexProviderRunningWrapper(provider, () => Running);
        }
    }
}
