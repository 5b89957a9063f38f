/*
 * Audiometer measurement built from two virtual channels plus shared tone settings. Clients set
 * warble, pulsing and multi-frequency, calibrate inputs per SignalType, and reach monitor,
 * talk-back, talk-forward and intercom objects. Wave playback loads from a file, a stream or a
 * list of files, is played, paused or stopped, and reports start and end through events.
 * Capability queries list supported signals, outputs and filter modes.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Attributes;

namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    /// <summary>
    /// Interface for module type audiometer.
    /// This interface described which type of audiometer it is
    /// and create measurements that complies the interface.
    /// </summary>
    public interface IAudiometer : IMeasurement
    {
        /// <summary>
        /// Virtual channel 1. It must always be created (but may not be linked to physical audio output channels)
        /// </summary>
        IVirtualChannel VirtualChannel1 { [RemoteConstant] get; }

        /// <summary>
        /// Virtual channel 2. It must always be created (but may not be linked to physical audio output channels)
        /// </summary>
        IVirtualChannel VirtualChannel2 { [RemoteConstant] get; }

        /// <summary>
        /// Swaps outputs of virtual channels, only available in FreeField and IP mode
        /// </summary>
        void SwapVirtualChannelOutputs();

        /// <summary>
        /// Gets or sets warble frequency percent, 5%, 10% or 15%
        /// </summary>
        Double WarbleFrequency { get; set; }

        /// <summary>
        /// Gets or sets warble intensity 0dB, 2dB, or 6dB
        /// </summary>
        Double WarbleIntensity { get; set; }

        /// <summary>
        /// Used for nomarl tone pulsing behaviour
        /// If <c>false</c> the output of channel 1 will pulse, while channel 2 is constant
        /// If <c>true</c> the output of both channel 1 and channel 2 will pulse
        /// </summary>
        Boolean UseSharedPulsing { get; set; }

        Boolean UseMultiFrequency { get; set; }

        /// <summary>
        /// Sets callibration level for a given stimulus, if all parameters (besides inputLevel) are identical to
        /// calibrated values in configuration, the inputLevel will become the new linear calibration value
        /// </summary>
        void SetInputCalibration(SignalType input, Double inputLevel);

        /// <summary>
        /// Gets calibration value for a given stimulus 
        /// </summary>
        Double GetInputCalibration(SignalType input);

        /// <summary>
        /// Monitor1 and Monitor2 are IMonitor objects, while IAudiometer2 exposes IMonitor2 in
        /// their place.
        /// </summary>
        IMonitor Monitor1 { [RemoteConstant] get; }

        IMonitor Monitor2 { [RemoteConstant] get; }

        /// <summary>
        /// Monitoring outputs, controllers clients can these interfaces to monitor the output on the audiometer
        /// If client don't have support of monitoring outoputs, the client should set <see cref="Acknowledge"/> property to <c>true</c>.
        /// </summary>
        IMonitorOutput MonitorOutput { get; }

        /// <summary>
        /// Same IMonitorOutput type as MonitorOutput; unlike the monitor and talk objects, neither
        /// getter carries RemoteConstant.
        /// </summary>
        IMonitorOutput AssistantMonitorOutput { get; }

        ITalkBack TalkBack { [RemoteConstant] get; }

        ITalkForward TalkForward { [RemoteConstant] get; }

        ITalkForwardIntercom TalkForwardIntercom { [RemoteConstant] get; }

        /// <summary>
        /// The repeated flag applies to one file or stream; LoadWaveFiles takes no such flag.
        /// </summary>
        void LoadWaveFile( string fileName, bool repeated );

        /// <summary>
        /// Takes a Stream instead of a path; the bool plays the same role as in LoadWaveFile.
        /// </summary>
        void LoadWaveStream( System.IO.Stream dataStream, bool repeated );

        void LoadWaveFiles(IEnumerable<String> fileNames);

        void StopWave();

        void PlayWave();

        void PauseWave();

        /// <summary>
        /// PlayBackEnded uses PlaybackEndedDelegate, while PlayBackStarted passes a single int.
        /// </summary>
        event PlaybackEndedDelegate PlayBackEnded;
        event Action<int> PlayBackStarted;


        Boolean AutomaticPlayWave {get; set; }

        /// <summary>
        /// Mode for output to the free field speaker system.
        /// </summary>
        FreeFieldMode FreeFieldMode { get; set; }

        IEnumerable<SignalType> SupportedSignals { get; }
        IEnumerable<OutputTransducer> SupportedOutputs { get; }
        /// <summary>
        /// A count of output channels, kept apart from the SupportedOutputs list.
        /// </summary>
        Int32 SupportedOutputChannels { get; }

        /// <summary>
        /// Per output and signal, there is one capability check for each FilterType mode except
        /// AutoLinear.
        /// </summary>
        Boolean GetSupportsLinear( OutputTransducer outputTransducer, SignalType signalType );
        Boolean GetSupportsNonLinear( OutputTransducer outputTransducer, SignalType signalType );
        Boolean GetSupportsEquivalentFreeField( OutputTransducer outputTransducer, SignalType signalType );

        T GetInterface<T>();

        /// <summary>
        /// Looks frequencies up per output, signal and FilterType, the same keys as the capability
        /// checks.
        /// </summary>
        IEnumerable<Int32> GetCalibratedFrequencies( OutputTransducer output, SignalType signalType, FilterType filterType );

        /// <summary>
        /// Uses PatientResponseDelegate; IAudiometer2 instead exposes separate left and right
        /// ISinglePatientResponse objects.
        /// </summary>
        event PatientResponseDelegate OnPatientResponse;

        /// <summary>
        /// Takes a sequence of CalibrationDataSet and returns a sequence of the same type.
        /// </summary>
        IEnumerable<CalibrationDataSet> GetCalibrationDataSets( IEnumerable<CalibrationDataSet> calibrationDataSets );
    }
}
