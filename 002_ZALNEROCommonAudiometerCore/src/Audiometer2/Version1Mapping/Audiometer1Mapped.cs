/*
 * Presents a newer IAudiometer2 device through the older IAudiometer interface so that legacy test
 * code can drive it. The constructor wraps each subcomponent once in a forwarding adapter: the
 * channels, monitors, monitor outputs and talk paths. It also relays wave-player and
 * patient-response events to this object's own events. Most settings go straight to the device or
 * to its IAudiometerSettings interface. Features the device lacks report false, and they throw
 * when something tries to enable them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ZALNERO.Common.CommonTools.CollectionTools;
using ZALNERO.Common.GeneralHardware;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class Audiometer1Mapped : IAudiometer, IMeasurement
    {
        /// <summary>
        /// The wrapped device; every call and event in this class ends up here or on objects taken
        /// from it.
        /// </summary>
        private readonly IAudiometer2 audiometer2;
        /// <summary>
        /// Fetched once in the constructor and then used for warble settings, capability queries
        /// and calibrated-frequency queries.
        /// </summary>
        private readonly IAudiometerSettings audiometerSettings;
        private readonly IChannel channel1;
        private readonly IChannel channel2;

        private readonly IWavePlayer wavePlayer;

        public Audiometer1Mapped(IAudiometer2 audiometer2)
        {
            this.audiometer2 = audiometer2;
            audiometerSettings = this.audiometer2.GetInterface<IAudiometerSettings>();

            channel1 = audiometer2.Channel1;
            // Each channel gets a two-slot secondary output array, because HardwareChannelMapped
            // slots 1 and 2 read and write SecondaryOutputs[0] and [1] in place.
            channel1.SecondaryOutputs = new OutputTransducer[2];
            VirtualChannel1 = new VirtualChannelMapped(this.audiometer2, channel1);

            channel2 = audiometer2.Channel2;
            VirtualChannel2 = new VirtualChannelMapped(this.audiometer2, channel2);
            channel2.SecondaryOutputs = new OutputTransducer[2];

            Monitor1 = new MonitorMapped(audiometer2.Monitor1);
            // Monitor2 is optional on the device; when the device has none, the legacy Monitor2 is
            // null as well.
            Monitor2 = audiometer2.Monitor2 == null ? null : new MonitorMapped(audiometer2.Monitor2);

            MonitorOutput = new MonitorOutputMapped(audiometer2.MonitorOutput);
            AssistantMonitorOutput = new MonitorOutputMapped(audiometer2.AssistantMonitorOutput);

            TalkBack = new TalkBackMapped(audiometer2.TalkBack);
            TalkForward = new TalkForwardMapped(audiometer2.TalkForward);
            TalkForwardIntercom = new TalkForwardIntercomMapped(audiometer2.TalkForwardIntercom);

            wavePlayer = this.audiometer2.WavePlayer;
            // The relay lambdas look up this object's event handlers at the time the event is
            // raised, so legacy subscribers added after construction are still reached.
            wavePlayer.PlayBackEnded += () => PlayBackEnded();
            wavePlayer.PlayBackStarted += i => PlayBackStarted(i);

            // ReSharper disable AccessToModifiedClosure
            audiometer2.LeftPatientResponse.Changed +=
                isPressed => OnPatientResponse(isPressed ? PatientResponse.LeftOn : PatientResponse.LeftOff);
            // Each button's pressed flag becomes an On or Off value for its side, and both sides
            // arrive through the single OnPatientResponse event; a press of the right button gives
            // RightOn.
            audiometer2.RightPatientResponse.Changed +=
                isPressed => OnPatientResponse(isPressed ? PatientResponse.RightOn : PatientResponse.RightOff);
            // ReSharper restore AccessToModifiedClosure
        }

        public int MeasurementId { get { return 0x10001; } }

        public Type GetInterfaceType { get { return typeof(IAudiometer); } }

        /// <summary>
        /// Every feature name is reported as unsupported.
        /// </summary>
        public bool GetFeatureSupported(string name)
        {
            return false;
        }

        public bool Running
        {
            get
            {
                return audiometer2.Running;
            }
        }

        public void Start()
        {
            audiometer2.Start();
        }

        public void Stop()
        {
            audiometer2.Stop();
        }

        public IVirtualChannel VirtualChannel1 { get; private set; }

        public IVirtualChannel VirtualChannel2 { get; private set; }

        /// <summary>
        /// Swaps which transducers the two channels drive, covering both the primary output and the
        /// secondary output arrays. The arrays are exchanged by reference, so after the swap each
        /// HardwareChannelMapped reads the array the other channel had. The swap runs while the
        /// device is paused. The device is resumed only if this method paused it, so a caller that
        /// had already paused it stays paused.
        /// </summary>
        public void SwapVirtualChannelOutputs()
        {
            bool paused = audiometer2.IsPaused;
            if (!paused)
                audiometer2.Pause();
            OutputTransducer outputTransducer = channel1.Output;
            OutputTransducer[] secondaryOutputs = channel1.SecondaryOutputs;
            channel1.Output = channel2.Output;
            channel1.SecondaryOutputs = channel2.SecondaryOutputs;
            channel2.Output = outputTransducer;
            channel2.SecondaryOutputs = secondaryOutputs;
            if (!paused)
                audiometer2.Resume();
        }

        public double WarbleFrequency
        {
            get
            {
                return audiometerSettings.WarbleFrequency;
            }
            set
            {
                audiometerSettings.WarbleFrequency = value;
            }
        }

        public double WarbleIntensity
        {
            get
            {
                return audiometerSettings.WarbleIntensity;
            }
            set
            {
                audiometerSettings.WarbleIntensity = value;
            }
        }

        /// <summary>
        /// Shared pulsing is fixed off: setting false is accepted and does nothing, and setting
        /// true throws NotSupportedException.
        /// </summary>
        public bool UseSharedPulsing
        {
            get
            {
                return false;
            }
            set
            {
                if (value)
                    throw new NotSupportedException("Shared pulsing is not supported");
            }
        }

        /// <summary>
        /// As with shared pulsing, false is a no-op and true throws, here a
        /// NotImplementedException.
        /// </summary>
        public bool UseMultiFrequency
        {
            get
            {
                return false;
            }
            set
            {
                if (value)
                    throw new NotImplementedException("Multi frequency is not yet implemented");
            }
        }

        /// <summary>
        /// The calibration for an input signal is stored as the device's input adjustment for that
        /// signal type, and GetInputCalibration reads the same adjustment back.
        /// </summary>
        public void SetInputCalibration(SignalType input, double inputLevel)
        {
            audiometer2.InputAdjust.SetAdjustment(input, inputLevel);
        }

        public double GetInputCalibration(SignalType input)
        {
            return audiometer2.InputAdjust.GetAdjustment(input);
        }

        public IMonitor Monitor1 { get; private set; }

        public IMonitor Monitor2 { get; private set; }

        public IMonitorOutput MonitorOutput { get; private set; }

        public IMonitorOutput AssistantMonitorOutput { get; private set; }

        public ITalkBack TalkBack { get; private set; }

        public ITalkForward TalkForward { get; private set; }

        public ITalkForwardIntercom TalkForwardIntercom { get; private set; }

        public void LoadWaveFile(string fileName, bool repeated)
        {
            wavePlayer.Repeated = repeated;
            wavePlayer.LoadWaveFile(fileName);
        }

        public void LoadWaveStream(Stream dataStream, bool repeated)
        {
            wavePlayer.Repeated = repeated;
            // The stream is handed to the shared player with a fixed second argument of 2.
            wavePlayer.LoadWaveStream(dataStream, 2);
        }

        /// <summary>
        /// A file list never repeats, because Repeated is forced to false. The sequence is copied
        /// to an array before loading, so it is enumerated only once.
        /// </summary>
        public void LoadWaveFiles(IEnumerable<string> fileNames)
        {
            wavePlayer.Repeated = false;
            wavePlayer.LoadWaveFiles(fileNames.ToArray());
        }

        public void StopWave()
        {
            wavePlayer.StopWave();
        }

        public void PlayWave()
        {
            wavePlayer.PlayWave();
        }

        public void PauseWave()
        {
            wavePlayer.PauseWave();
        }

        /// <summary>
        /// Always reads false; only an attempt to enable it throws.
        /// </summary>
        public bool AutomaticPlayWave
        {
            get
            {
                return false;
            }
            set
            {
                if (value)
                    throw new NotSupportedException("Automatic play wave is not supported");
            }
        }

        public FreeFieldMode FreeFieldMode
        {
            get
            {
                return audiometer2.FreeFieldMode;
            }
            set
            {
                audiometer2.FreeFieldMode = value;
            }
        }

        /// <summary>
        /// Every event starts with an empty handler, so raising it needs no null check even when no
        /// legacy code has subscribed.
        /// </summary>
        public event EndMeasurementDelegate EndMeasurement = i => { };

        public event PlaybackEndedDelegate PlayBackEnded = () => { };

        public event Action<int> PlayBackStarted = i => { };

        public event PatientResponseDelegate OnPatientResponse = i => { };

        public IEnumerable<SignalType> SupportedSignals
        {
            get
            {
                // Adds PlayWave and Noise after the signals the device settings list.
                return audiometerSettings.SupportedSignals.Append(SignalType.PlayWave).Append(SignalType.Noise);
            }
        }

        public IEnumerable<OutputTransducer> SupportedOutputs
        {
            get
            {
                return audiometerSettings.SupportedOutputs;
            }
        }

        public int SupportedOutputChannels
        {
            get
            {
                return audiometerSettings.SupportedOutputChannels;
            }
        }

        public bool GetSupportsLinear(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerSettings.GetSupportsLinear(outputTransducer, signalType);
        }

        /// <summary>
        /// Non-linear levels are claimed for every transducer and signal, while support for linear
        /// and equivalent free-field levels is asked of the device.
        /// </summary>
        public bool GetSupportsNonLinear(OutputTransducer outputTransducer, SignalType signalType)
        {
            return true;
        }

        public bool GetSupportsEquivalentFreeField(OutputTransducer outputTransducer, SignalType signalType)
        {
            return audiometerSettings.GetSupportsEquivalentFreeField(outputTransducer, signalType);
        }

        /// <summary>
        /// Interface lookups are answered by the wrapped device, not by this adapter.
        /// </summary>
        public T GetInterface<T>()
        {
            return audiometer2.GetInterface<T>();
        }

        public IEnumerable<int> GetCalibratedFrequencies(
            OutputTransducer output, SignalType signalType, FilterType filterType)
        {
            return audiometerSettings.GetCalibratedFrequencies(output, signalType, filterType);
        }

        /// <summary>
        /// Always throws NotSupportedException, so calibration data sets cannot be obtained through
        /// this adapter.
        /// </summary>
        public IEnumerable<CalibrationDataSet> GetCalibrationDataSets(
            IEnumerable<CalibrationDataSet> calibrationDataSets)
        {
            throw new NotSupportedException();
        }
    }
}
