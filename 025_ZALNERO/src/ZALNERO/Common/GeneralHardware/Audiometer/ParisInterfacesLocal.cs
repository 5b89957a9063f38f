/*
 * Declares the contracts that application code uses to drive audiometer hardware and to read its
 * state. It holds only interfaces, enums and delegates, and many enum values are explicit numbers
 * that implementations and stored data depend on. Channel control exists at two levels: IChannel,
 * whose events are Actions, and IHardwareChannel, whose events are named delegates.
 * IVirtualChannel groups up to three hardware channels and accepts values through write-only
 * setters. Calibration contracts route their lookups through IAudiometerStandard, keyed by
 * TransducerType, SignalType, frequency, FilterType and free-field mode and angle. Auxiliary
 * contracts cover the battery, Bluetooth, buttons, locking, backup and firmware state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using ZALNERO.Common.GeneralHardware.Attributes;

namespace ZALNERO.Common.GeneralHardware.Audiometer
{
    /// <summary>
    /// Device-wide capabilities. The Get methods take output, signal and filter as arguments, while
    /// IChannel exposes CalibratedFrequencies and MaxLevels without parameters, so a channel's
    /// values depend on its own current settings.
    /// </summary>
    public interface IAudiometerSettings
    {
        double WarbleFrequency { get; set; }

        double WarbleIntensity { get; set; }

        IEnumerable<SignalType> SupportedSignals { get; }

        IEnumerable<OutputTransducer> SupportedOutputs { get; }

        /// <summary>
        /// A count of channels rather than a collection, unlike SupportedSignals and
        /// SupportedOutputs.
        /// </summary>
        int SupportedOutputChannels { get; }

        bool UseSharedPulsing { get; set; }

        bool GetSupportsLinear(OutputTransducer outputTransducer, SignalType signalType);

        bool GetSupportsEquivalentFreeField(OutputTransducer outputTransducer, SignalType signalType);

        IEnumerable<int> GetCalibratedFrequencies(OutputTransducer output, SignalType signalType, FilterType filterType);

        /// <summary>
        /// Takes the same key as GetCalibratedFrequencies plus a LevelMode and a FreeFieldMode,
        /// because a maximum differs depending on whether it is expressed as SPL or HL.
        /// </summary>
        IEnumerable<LevelInfo> GetMaxLevels(OutputTransducer output, SignalType signalType, FilterType filterType, LevelMode levelMode, FreeFieldMode freeFieldMode);
    }

    /// <summary>
    /// Each settable property that can change from elsewhere (Level, ExtendedRange) pairs with an
    /// event whose argument has the property's type, so a listener gets the value without reading
    /// it back.
    /// </summary>
    public interface IChannel
    {
        bool ToneSwitch { get; set; }
        SignalType SignalType { get; set; }
        IWavePlayer WavePlayer { get; }

        double Level { get; set; }
        event Action<double> LevelChanged;

        bool ExtendedRange { get; set; }
        event Action<bool> ExtendedRangeChanged;
        /// <summary>
        /// An array of modes, whereas IHardwareChannel exposes a single ExtendedRangeMode.
        /// </summary>
        ExtendedRangeMode[] ExtendedRangeModes { get; }

        OutputTransducer Output { get; set; }
        Calibration.TransducerType TransducerType { get; }

        /// <summary>
        /// Mirrors the Output/TransducerType pair for several secondary outputs: the outputs can be
        /// set, and their transducer types are read-only.
        /// </summary>
        OutputTransducer[] SecondaryOutputs { get; set; }
        Calibration.TransducerType[] SecondaryTransducerTypes { get; }

        ToneSwitchMode ToneSwitchMode { get; set; }

        IPulseSettings Pulse { get; }

        FilterType FilterType { get; }
        SecondaryFilterType SecondaryFilterType { get; set; }
        SignalMode SecondarySignalMode { get; set; }

        double MinLevel { get; }

        double MaxLevel { get; }

        bool ManualExtendedRange { get; }

        IEnumerable<int> CalibratedFrequencies { get; }

        IEnumerable<LevelInfo> MaxLevels { get; }

        bool IsSoundOn { get; }
        event Action<double> VuMeterData;
        event Action<bool> SoundChange;
        event Action<bool> AmPulseChange;
    }

    /// <summary>
    /// Carries undecoded bytes from the device. IDirectControl.RequestData exposes it through a
    /// settable property rather than an event, so callers assign it and cannot subscribe with += or
    /// -=.
    /// </summary>
    public delegate void RequestDataDelegate(byte[] rawData);

    /// <summary>
    /// Direct control over exactly two outputs, each with its own attenuator level, calibration
    /// level, range and mute, plus a hook for raw device data.
    /// </summary>
    public interface IDirectControl : IMeasurement
    {
        IDirectOutput Output1 { get; }
        IDirectOutput Output2 { get; }
        RequestDataDelegate RequestData { get; set; }
    }

    public interface IDirectOutput
    {
        OutputTransducer Output { get; set; }

        double AttenuatorLevel { get; set; }
        double CalibrationLevel { get; set; }

        bool ExtentedRange { get; set; }
        bool Mute { get; set; }

        void Reset();
    }

    /// <summary>
    /// The events use named delegates. AmPulseChange reuses SoundChangeDelegate, so its handler
    /// receives a single bool, just as SoundChange does. Min and max levels are available as
    /// properties and per frequency through GetMinLevel and GetMaxLevel.
    /// </summary>
    public interface IHardwareChannel
    {
        bool ToneSwitch { get; set; }
        OutputTransducer Output { get; set; }
        SignalType SignalType { get; set; }
        Calibration.TransducerType TransducerType { get; }
        double Level { get; set; }
        bool ExtendedRange { get; set; }
        int Frequency { get; set; }

        double GetMinLevel(int frequency);

        double GetMaxLevel(int frequency);

        double MinLevel { get; }

        double MaxLevel { get; }
        ExtendedRangeMode ExtendedRangeMode { get; }
        IEnumerable<int> CalibratedFrequencies { get; }
        IEnumerable<LevelInfo> MaxLevels { get; }

        event VuMeterDelegate VuMeterData;
        event SoundChangeDelegate SoundChange;
        event SoundChangeDelegate AmPulseChange;
    }

    /// <summary>
    /// Keyed by SignalType. AdjustmentChanged reports the same pair of values that SetAdjustment
    /// takes.
    /// </summary>
    public interface IInputAdjust
    {
        void SetAdjustment(SignalType signalType, double inputLevel);
        double GetAdjustment(SignalType signalType);
        event Action<SignalType, double> AdjustmentChanged;
    }

    /// <summary>
    /// Reports online measurement state as plain ints. GetMaxLevel here returns int, while
    /// IHardwareChannel.GetMaxLevel returns double.
    /// </summary>
    public interface IMeasurementOnline : IMeasurement
    {
        event OnlineToneThressholdDelegate NewThresshold;
        /// <summary>
        /// The handler receives seven ints in the same order as the properties CurrentOutputCh1,
        /// CurrentInputCh1, CurrentOutputCh2, CurrentInputCh2, CurrentPulseMode,
        /// CurrentPresentationCh1 and CurrentPresentationCh2.
        /// </summary>
        event OnlineToneMeasCondDelegate NewMeasuringConditions;
        event OnlineSoundChangeDelegate SoundChange;
        event PatientResponseChangeDelegate PatientResponseChange;

        int GetMaxLevel(int frequency);

        int CurrentFrequency { get; }
        int CurrentLevelCh1 { get; }
        int CurrentLevelCh2 { get; }
        int CurrentOutputCh1 { get; }
        int CurrentInputCh1 { get; }
        int CurrentOutputCh2 { get; }
        int CurrentInputCh2 { get; }
        int CurrentPulseMode { get; }
        int CurrentPresentationCh1 { get; }
        int CurrentPresentationCh2 { get; }
        bool OnlineMode { get; set; }
    }

    /// <summary>
    /// The microphone is reported as a SignalType, one of the Mic1, Mic2 and Mic3 members.
    /// </summary>
    public delegate void MicrophoneChangeDelegate(SignalType microphone);

    public interface IMicrophoneSense
    {
        event MicrophoneChangeDelegate MicrophoneChangeEvent;
        SignalType CurrentMicrophone { get; }
        bool AutoSelectMicrophone { get; set; }

        IEnumerable<SignalType> InvolvedTypes { get; }
    }

    public delegate void LevelChangedDelegate(double level);

    /// <summary>
    /// Monitor status is held per channel, by passing the channel object to SetMonitorStatus and
    /// GetMonitorStatus, alongside a separate global On flag and Level.
    /// </summary>
    public interface IMonitor
    {
        double Level { get; set; }

        void SetMonitorStatus(bool monitorOn, IHardwareChannel hwChannel);

        bool GetMonitorStatus(IHardwareChannel hwChannel);

        bool On { get; set; }

        event LevelChangedDelegate LevelChanged;
    }

    /// <summary>
    /// The same contract as IMonitor, keyed by IChannel instead of IHardwareChannel, with an Action
    /// event in place of LevelChangedDelegate.
    /// </summary>
    public interface IMonitor2
    {
        double Level { get; set; }

        void SetMonitorStatus(bool monitorOn, IChannel channel);

        bool GetMonitorStatus(IChannel hwChannel);

        bool On { get; set; }

        event Action<double> LevelChanged;
    }

    /// <summary>
    /// Each optional feature pairs a Supports flag with its setting, so a caller can check the flag
    /// before touching ExternalInputMask, MasterVolume or MonitorRouting.
    /// </summary>
    public interface IMonitorOutput
    {
        IEnumerable<MonitorOutput> SupportedOutputs { get; }
        MonitorOutput Output { get; set; }
        bool SupportsExternalInput { get; }
        int ExternalInputMask { get; set; }
        bool SupportsMasterVolume { get; }
        double MasterVolume { get; set; }
        bool SupportsMonitorRouting { get; }
        MonitorRouting MonitorRouting { get; set; }
    }

    public interface IPatientResponse
    {
        event Action<PatientResponse> PatientResponseChanged;
    }

    /// <summary>
    /// PulseType chooses between tone switching and AM pulsing. AmPulseLevel and AmPulseOn belong
    /// to the AmPulse case. All timing values and PulseCount are ints.
    /// </summary>
    public interface IPulseSettings
    {
        PulsePresentation PulsePresentation { get; set; }
        PulseType PulseType { get; set; }
        int OnTime { get; set; }
        int OffTime { get; set; }
        int MinRandomOffTime { get; set; }
        int MaxRandomOffTime { get; set; }
        double AmPulseLevel { get; set; }
        bool AmPulseOn { get; set; }
        int PulseDelayTime { get; set; }
        int PulseCount { get; set; }
    }

    /// <summary>
    /// Exposes a pressed state through both INotifyPropertyChanged and its own Changed event, which
    /// passes the new bool.
    /// </summary>
    public interface ISinglePatientResponse : INotifyPropertyChanged
    {
        bool IsPressed { get; }
        event Action<bool> Changed;
    }

    public interface ITalkBack
    {
        double Level { get; set; }
        double MaxLevel { get; }
        double MinLevel { get; }
        bool SoundOn { get; set; }
    }

    /// <summary>
    /// Talk-forward routes to two outputs and has its own LevelMode. ITalkForwardIntercom below
    /// keeps only the signal, the sound switch and the same two events.
    /// </summary>
    public interface ITalkForward
    {
        SignalType SignalType { get; set; }
        bool SoundOn { get; set; }
        double Level { get; set; }
        LevelMode LevelMode { get; set; }
        bool AutoExtendedRange { get; set; }
        double MaxLevel { get; }
        OutputTransducer Output1 { get; set; }
        OutputTransducer Output2 { get; set; }

        bool ActivateAssitantRouting { get; set; }
        event VuMeterDelegate VuMeterData;
        event LevelChangedDelegate MicLevelChanged;
    }

    public interface ITalkForwardIntercom
    {
        SignalType SignalType { get; set; }
        bool SoundOn { get; set; }
        event VuMeterDelegate VuMeterData;
        event LevelChangedDelegate MicLevelChanged;
    }

    /// <summary>
    /// Groups up to three hardware channels under shared tone-switch mode, pulse, filter, mute and
    /// level-mode settings.
    /// </summary>
    public interface IVirtualChannel
    {
        IHardwareChannel HardwareChannel1 { [RemoteConstant] get; }

        IHardwareChannel HardwareChannel2 { [RemoteConstant] get; }

        IHardwareChannel HardwareChannel3 { [RemoteConstant] get; }


        ToneSwitchMode ToneSwitchMode { get; set; }

        IPulseSettings Pulse { get; }

        FilterType FilterType { get; set; }

        SecondaryFilterType SecondaryFilterType { get; set; }

        bool Mute { get; set; }

        LevelMode LevelMode { get; set; }

        /// <summary>
        /// Write-only. These values are pushed to the channel and cannot be read here; their
        /// current state is read through HardwareChannel1 to HardwareChannel3, whose
        /// IHardwareChannel has getters with the same names.
        /// </summary>
        bool ToneSwitch { set; }
        double Level { set; }
        SignalType SignalType { set; }
        int Frequency { set; }
        bool ExtendedRange { set; }

        /// <summary>
        /// Sets one level for one frequency per call, so a full curve takes one call per frequency.
        /// </summary>
        void SetHearingLossLevel(int frequency, double level);
    }

    /// <summary>
    /// The repeat choice is passed with each single-file or stream load, while IWavePlayer keeps it
    /// as a Repeated property. SourceIndex selects among sources, and PlayBackStarted reports an
    /// int.
    /// </summary>
    public interface IWaveController
    {
        int SourceIndex { get; set; }

        void LoadWaveFile(string fileName, bool repeated);
        void LoadWaveStream(Stream dataStream, bool repeated);
        void LoadWaveFiles(IEnumerable<string> fileNames);

        void StopWave();

        void PlayWave();

        void PauseWave();

        event PlaybackEndedDelegate PlayBackEnded;
        event Action<int> PlayBackStarted;
    }

    public interface IWavePlayer
    {
        bool IsPlaying { get; }

        void LoadWaveFile(string fileName);

        /// <summary>
        /// Takes an explicit channel count, because a bare stream, unlike a file name, carries no
        /// place to state it.
        /// </summary>
        void LoadWaveStream(Stream stream, int channels);

        void LoadWaveFiles(params string[] fileNames);

        void UnloadWave();

        bool Repeated { get; set; }

        void PlayWave();

        void PauseWave();

        void StopWave();

        void StopWithoutEvent();

        event Action<int> PlayBackStarted;
        event Action PlayBackEnded;
    }

    public enum LevelMode
    {
        SPL = 0,
        HL = 1,

        // Names used by the audiometer core and the device drivers.
        Audiometric = HL,
        CalibrateSpl = SPL,
        DbSpl = SPL,
        Hearing = HL,
        HearingLevel = HL,
        ReferenceEquivalentThresholdSoundPressureLevel = SPL,
        SoundPressure = SPL,
        SoundPressureLevel = SPL,
    }

    /// <summary>
    /// The calibration and setup entries share the high part 0x4001, and the others share 0x0001.
    /// DirectControl (0x10005) belongs to the second group even though it is listed last.
    /// </summary>
    public enum MeasurementType
    {
        Audiometer = 0x10001,
        Audiometer2 = 0x10002,
        AutoAudiometer = 0x10003,

        TransducerCalibration = 0x40010002,
        CustomMaximumSetup = 0x40010003,
        InputAttenuatorCalibration = 0x40010004,
        DailyBiologicalReference = 0x40010005,

        DirectControl = 0x10005
    }

    /// <summary>
    /// The single-output values use disjoint bits. Mono values take one bit (0x0008, 0x0040,
    /// 0x0200), and stereo values take two (0x0030 = 0x0010|0x0020, 0x0180 = 0x0080|0x0100, 0x0C00
    /// = 0x0400|0x0800). All = 0xFFFF covers every bit. The enum has no [Flags], so ToString on a
    /// combination prints a number.
    /// </summary>
    public enum MonitorOutput : ushort
    {
        None = 0x0000,
        InternalSpeakerMono = 0x0040,
        InternalSpeakerStereo = 0x0180,
        HeadsetMono = 0x0008,
        HeadsetStereo = 0x0030,
        AssistantMono = 0x0200,
        AssistantStereo = 0x0C00,
        All = 0xFFFF
    }

    public enum MonitorRouting
    {
        None,
        Left1Right2,
        Left2Right1,
        Both12
    }

    public delegate void OnlineSoundChangeDelegate(bool Ch1SoundOn, bool Ch2SoundOn);

    public delegate void OnlineToneMeasCondDelegate(int OutputCh1, int InputCh1, int OutputCh2, int InputCh2, int PulseMode, int PresentationCh1, int PresentationCh2);

    /// <summary>
    /// The transducer arrives as a string, not as an OutputTransducer.
    /// </summary>
    public delegate void OnlineToneThressholdDelegate(int frequency, double intensity, double maskedIntensity, HWThresholdStatus Status, string transducer);

    /// <summary>
    /// The numbers 15 to 18 have no member, so casting one of them produces an unnamed value that
    /// Enum.IsDefined rejects.
    /// </summary>
    public enum OutputTransducer
    {
        #region Values

        Off = 0,
        Headset1Left = 1,
        Headset1Right = 2,
        Headset2Left = 3,
        Headset2Right = 4,
        Headset3Left = 5,
        Headset3Right = 6,
        Bone = 7,
        InsertMasking = 8,
        FreeFieldLeft = 9,
        FreeFieldRight = 10,
        AuxSpeaker1 = 11,
        AuxSpeaker2 = 12,
        AuxSpeaker3 = 13,
        AuxSpeaker4 = 14,
        BoneForehead = 19,
        Bone2 = 20,
        Headset4Left = 21,
        Headset4Right = 22,
        FreeField3 = 23,
        FreeField4 = 24,

        // Names used by the audiometer core and the device drivers.
        AirLeft = 25,
        AirLeftIL = 26,
        AirRight = 27,
        AirRightIL = 28,
        Airbone3DI = 29,
        Airbone3DS = 30,
        Airbone3DS_NC = 31,
        Bone3DLeft = 32,
        Bone3DLeft_H = 33,
        Bone3DLeft_L = 34,
        Bone3DLeft_M = 35,
        Bone3DRight = 36,
        Bone3DRight_L = 37,
        BoneForeheadB71 = 38,
        BoneLeft = 39,
        BoneRight = 40,
        ExternalReceiver1 = 41,
        ExternalReceiver2 = 42,
        ExternalReceiver3 = 43,
        ExternalReceiver4 = 44,
        ExternalReceiver5 = 45,
        ExternalReceiver6 = 46,
        ExternalReceiver7 = 47,
        ExternalReceiver8 = 48,
        Flatbed = 49,
        FlatbedLeft = 50,
        FreeField = 51,
        FreeField1 = 52,
        FreeField2 = 53,
        FreeField5 = 54,
        FreeField6 = 55,
        FreeField7 = 56,
        FreeField8 = 57,
        FreeFieldBack = 58,
        FreeFieldDirect = 59,
        FreeFieldDirectLeft = 60,
        FreeFieldDirectRight = 61,
        FreeFieldFront = 62,
        FreeFieldL30 = 63,
        FreeFieldR30 = 64,
        FreeFieldReverberant = 65,
        FreeFieldReverberantLeft = 66,
        FreeFieldReverberantRight = 67,
        FreeFieldSideLeft = 68,
        FreeFieldSideRight = 69,
        Freefield20 = 70,
        HdA200 = 71,
        HdA200Left = 72,
        Hda300 = 73,
        Hda300Left = 74,
        HighFrequencyLeft = 75,
        HighFrequencyRight = 76,
        InsertLeft = 77,
        InsertRight = 78,
        Intelligent1Left = 79,
        Intelligent1Right = 80,
        Intelligent2Left = 81,
        Intelligent2Right = 82,
        Ip30 = 83,
        Left = 84,
        LocalFieldSpeaker = 85,
        Monitor = 86,
        NoTransducer = 87,
        None = 88,
        NotSet = 89,
        PressureModule = 90,
        PressureModuleLeft = 91,
        PressureModuleRight = 92,
        Right = 93,
        Soundfield = 94,
        Supra1Left = 95,
        Supra1Right = 96,
        Supra2All = 97,
        Supra2Right = 98,
        Tdh = 99,
        TdhLeft = 100,
        Tens = 101,
        TensLeft = 102,
        TensRight = 103,

        #endregion
    }

    /// <summary>
    /// Bit 0 separates press (0) from release (1), and bit 1 separates left (0) from right (2). For
    /// example, 3 is RightRelease.
    /// </summary>
    public enum PatientResponse
    {
        LeftPress = 0,
        LeftRelease = 1,
        RightPress = 2,
        RightRelease = 3,

        // Names used by the audiometer core and the device drivers.
        HandSetDown = LeftPress,
        HandSetUp = LeftRelease,
        LeftOff = LeftRelease,
        LeftOn = LeftPress,
        ResponseButtonPressed = LeftPress,
        ResponseButtonReleased = LeftRelease,
        RightOff = RightRelease,
        RightOn = RightPress,
    }

    /// <summary>
    /// Reports both response buttons at once as down flags, unlike PatientResponseDelegate, which
    /// reports one edge per call.
    /// </summary>
    public delegate void PatientResponseChangeDelegate(bool ResponseDown1, bool ResponseDown2);

    public delegate void PatientResponseDelegate(PatientResponse response);

    public delegate void PlaybackEndedDelegate();

    public enum PulsePresentation
    {
        Off = 0,
        Single = 1,
        Multi = 2,
        MultiRandom = 3,

        // Names used by the audiometer core and the device drivers.
        Alternating = 4,
        Interrupted = 5,
        MultiPulseMasking = 6,
        OneSuspended = 7,
        Pulse = 8,
        Sequential = 9,
        SingleOrMulti = 10,
        ThreeSuspended = 11,
        Continuous = Off,
        Discrete = Single,
        InterruptedRandomOffTime = MultiRandom,
        MultiConstant = Multi,
        MultiPulse = Multi,
    }

    public enum PulseType
    {
        ToneSwitch = 0,
        AmPulse = 1,

        // Names used by the audiometer core and the device drivers.
        Pulsed = 2,
        Rectangular = 3,
        Sinusoidal = 4,
        AM = AmPulse,
    }

    /// <summary>
    /// HearingLossSimulatorOn (0x40000040) contains every bit of HearingLossSimulatorOff
    /// (0x40000000), so HasFlag(HearingLossSimulatorOff) is also true for On. The hearing-aid
    /// filters are single bits from 0x4 to 0x2000, skipping 0x40, which the simulator value uses.
    /// </summary>
    [Flags]
    public enum SecondaryFilterType
    {
        None = 0x0000,

        // Hearing Loss Simulator
        HearingLossSimulatorOn = 0x40000040,
        HearingLossSimulatorOff = 0x40000000,

        // HA simulator
        MasterHearingAidHighPass6 = 0x00000004,

        MasterHearingAidHighPass12 = 0x00000008,

        MasterHearingAidHighPass18 = 0x00000010,

        MasterHearingAidHfe = 0x00000020,

        MasterHearingAidLowPass6 = 0x00000080,

        MasterHearingAidLowPass12_1k5 = 0x00000100,

        MasterHearingAidLowPass18_2k = 0x00000200,

        MasterHearingAidLowPass12 = 0x00000400,

        MasterHearingAidLowPass18 = 0x00000800,

        MasterHearingAidLowPass24 = 0x00001000,

        MasterHearingAidHighPass24 = 0x00002000,

        // Names used by the audiometer core and the device drivers.
        HearingLossSimulation_VideoTests = 0x1,
        HearingLossSimulation = HearingLossSimulatorOn,
        Unweighted = None,
    }

    public enum SignalMode
    {
        Uncorrelated = 0,
        Duplicate = 1,
        Inverted = 2,

        // Names used by the audiometer core and the device drivers.
        Direct = Uncorrelated,
        Invert = Inverted,
    }

    /// <summary>
    /// Some names are aliases for the same number: Tone equals PureTone, NarrowBand equals
    /// NarrowBandNoise, and Speech equals WaveFileLeft. A switch cannot have case labels for both
    /// names of a pair, and ToString returns only one of them.
    /// </summary>
    public enum SignalType
    {
        #region Values

        Off = 0x0000,

        PureTone = 0x0001,
        Tone = 0x0001,

        WarbleTone = 0x0002,

        NarrowBandNoise = 0x0003,
        NarrowBand = 0x0003,

        WhiteNoise = 0x0004,

        SpeechNoise = 0x0005,

        CD1 = 0x0006,

        CD2 = 0x0007,

        Mic1 = 0x0008,
        Mic2 = 0x0009,

        WaveFileLeft = 0x000A,
        Speech = 0x000A,

        WaveFileRight = 0x000B,

        /// <summary>
        /// 0x0000C has an extra leading zero but is the same value as 0x000C, which is 12.
        /// </summary>
        DuplicateOther = 0x0000C,
        InvertOther = 0x0000D,

        TalkForward = 0x000E,

        SpeechNoiseIltass = 0x000F,

        TenNoise = 0x0010,

        Mic3 = 0x0011,

        WhiteNoiseSpeech = 0x0012,

        PediatricNoise = 0x0013,

        AmbientNoise = 0x0014,

        // Names used by the audiometer core and the device drivers.
        AirMicrophone = 21,
        Analog = 22,
        Auditec = 23,
        AutoKeyBoard = 24,
        AutoSenseFreeFieldMicrophone = 25,
        BatchTest = 26,
        Bekesv_Left = 27,
        Bekesv_NoSwitch = 28,
        Bekesv_Right = 29,
        Bekesy = 30,
        BoneMicrophone = 31,
        BoneVibratorHighThreshold = 32,
        BroadBand = 33,
        Calibration = 34,
        Carquinez = 35,
        CarquinezWarbled = 36,
        Ce = 37,
        Copy = 38,
        CrosslinkMicrophone = 39,
        DigSpeechGong = 40,
        DigSpeechPlay = 41,
        Diotic = 42,
        EAR_SPL = 43,
        ExtInput = 44,
        External = 45,
        ExternalInput2Ch = 46,
        ExternalSine = 47,
        FastBlipped = 48,
        FireAlarm = 49,
        FireAlarmILTASS = 50,
        Free = 51,
        FreeField12 = 52,
        FreeFieldDualMicrophone = 53,
        FreeFieldMicrophone1 = 54,
        FreeFieldMicrophone2 = 55,
        GroupModulatedTone = 56,
        HFLTASS_Left = 57,
        HFLTASS_Right = 58,
        HighPassWhiteNoise = 59,
        HighTone = 60,
        Hwn = 61,
        IntermittentTone = 62,
        Invert = 63,
        LTASS_Binaural = 64,
        LTASS_Left = 65,
        LTASS_NoSwitch = 66,
        LTASS_Right = 67,
        LeftBoneConductor = 68,
        LeftDiagnostic = 69,
        LeftHeadphone = 70,
        LeftInsertPhone = 71,
        LeftMicrophone = 72,
        Ltass_From_File = SpeechNoiseIltass,
        Mandarin = 74,
        Maryland = 75,
        Mask = 76,
        Masked_Left = 77,
        Masked_Right = 78,
        Mic = 79,
        Microphone = 80,
        MicrophonePerSpeakerChannel = 81,
        MicrophonePerTransducer = 82,
        MicrophoneSingle = 83,
        MicrophoneSplitSingle = 84,
        Modulated = 85,
        Music = 86,
        MusicBackgroundNoise = 87,
        MusicBackgroundSpeech = 88,
        MusicLowPass = 89,
        NU6 = 90,
        NU6Warble = 91,
        Narrowband = 92,
        NoSignal = 93,
        Noise = 94,
        None = 95,
        Notch = 96,
        PatientInterface = 97,
        Pb = 98,
        PbClosedSet = 99,
        PbOpenSet = 100,
        PlayWave = 101,
        Pulsed = 102,
        PulsedTone = 103,
        PulsedWarble = 104,
        Pure = 105,
        Pure12 = 106,
        PureSpeechGong = 107,
        PureSpeechPlay = 108,
        PureWarble = 109,
        Pure_Tone = 110,
        QuickSinDigit = 111,
        QuickSinPb = 112,
        QuickSinSpondee = 113,
        QuickSinTest = 114,
        RevWtWnPb = 115,
        RightBoneConductor = 116,
        RightDiagnostic = 117,
        RightHeadphone = 118,
        RightInsertPhone = 119,
        RightMicrophone = 120,
        Rustle = 121,
        SinCap = 122,
        SinusTone = PureTone,
        SoundField = 124,
        SpeechBackgroundSpeech = 125,
        SpeechBand = 126,
        SpeechHighFrequency30 = 127,
        SpeechHp = 128,
        SpeechInNoise = 129,
        SpeechLaComplex = 130,
        SpeechLeftSpeechNoiseRight = 131,
        SpeechLowFrequency30 = 132,
        SpeechLowFrequency60 = 133,
        SpeechLowPass = 134,
        SpeechLp = 135,
        SpeechLpMasked = 136,
        SpeechLpWfAmericanRecord = 137,
        SpeechMidFrequency30 = 138,
        SpeechMidFrequency60 = 139,
        SpeechNoiseILTASS = SpeechNoiseIltass,
        SpeechNoiseREICSRUB536 = 141,
        SpeechNoiseTenSecondsIltass1 = SpeechNoiseIltass,
        SpeechNoise_Left = 143,
        SpeechNoise_Right = 144,
        SpeechPhase = 145,
        SpeechRightSpeechNoiseLeft = 146,
        SpeechSpeechNoise = 147,
        SpeechTalkForward = 148,
        SpeechTenPercent = 149,
        SpeechUnweightedChannelOne = 150,
        SpeedAudiometry = 151,
        SpeedAudiometryTone = 152,
        SpindryTest = 153,
        StarkeyMasked = 154,
        SupraAuralMicrophone = 155,
        SwitchedSineControlledH = 156,
        SwitchedToneControlledC = 157,
        SwitchedWhiteNoiseH = 158,
        TenHzSineWaveModulatedNoise = 159,
        Ten_Noise = 160,
        Tone10Hz = 161,
        ToneContinuous = 162,
        Undefined = 163,
        Unknown = 164,
        UserDefinedSignal = 165,
        Warble = WarbleTone,
        WaveFile = 167,
        WaveRight = 168,
        WaveStreamLeft = 169,
        WaveStreamRight = 170,
        WhiteNoiseMasking = 171,
        YellowTone = 172,

        #endregion
    }

    public delegate void SoundChangeDelegate(bool soundOn);

    public enum ToneSwitchMode
    {
        Present = 0,
        Interrupt = 1,
        Simultaneous = 2,
        Alternating = 3,

        // Names used by the audiometer core and the device drivers.
        Continuous = 4,
        DampSlave = 5,
        Left = 6,
        MultipulseAutomaticSlave = 7,
        Off = 8,
        Press3PulseOn = 9,
        Pulse = 10,
        Right = 11,
        Inverted = Interrupt,
        Manual = Present,
        Normal = Present,
        PushToOn = Present,
        Reverse = Interrupt,
        SwitchedReverse = Interrupt,
        Cont = Continuous,
        Pulsed = Pulse,
        Steady = Continuous,
    }

    public delegate void VuMeterDelegate(double level);
}

namespace ZALNERO.Common.GeneralHardware.Audiometer.Calibration
{
    /// <summary>
    /// The low 16 bits hold the speaker count and the high 16 bits the angle layout (0, 1, 2, 3 for
    /// 0°, 45°, 90° and front/back). For example, Quad45Degrees = 0x00010004, and 0x00010004 &amp;
    /// CountMask gives 4. Single0Degrees is 1, so it does not collide with Undefined.
    /// </summary>
    public enum FreeFieldConfiguration
    {
        Undefined = 0,
        Single0Degrees = 0x00000000 | 0x0001,
        Single45Degrees = 0x00010000 | 0x0001,
        Single90Degrees = 0x00020000 | 0x0001,
        Dual0Degrees = 0x00000000 | 0x0002,
        Dual45Degrees = 0x00010000 | 0x0002,
        Dual90Degrees = 0x00020000 | 0x0002,
        DualFrontBack = 0x00030000 | 0x0002,
        Quad0Degrees = 0x00000000 | 0x0004,
        Quad45Degrees = 0x00010000 | 0x0004,
        Quad90Degrees = 0x00020000 | 0x0004,
        Quad45DegreeFrontBack = 0x00030000 | 0x0004,
        CountMask = 0xFFFF,

        // The names the calibration files store. Same layout as above (speaker count in the low 16
        // bits, angle layout above it, 4 for front/back at 45 degrees), told apart from it by bit 20.
        // HearingIsBelievingEvoked and NoPinnae are flags of their own.
        Dual_0 = 0x00100000 | 0x0002,
        Dual_45 = 0x00110000 | 0x0002,
        Dual_90 = 0x00120000 | 0x0002,
        Dual_90_180 = 0x00130000 | 0x0004,
        Dual_90_180_45 = 0x00140000 | 0x0004,
        HearingIsBelievingEvoked = 0x01000000,
        NoPinnae = 0x02000000,
        None = 0x00100000,
        Quad = 0x00100000 | 0x0004,
        Quad_45 = 0x00110000 | 0x0004,
        Single_0 = 0x00100000 | 0x0001,
        Single_45 = 0x00110000 | 0x0001,
        Single_90 = 0x00120000 | 0x0001,
    }

    /// <summary>
    /// The selected point is given by Output, Signal, Frequency and Filter. CalibrationInfo,
    /// CalibrationValue and its read-only Min/Max companions relate to that selection.
    /// UpdateConfiguration is a separate call from the setters.
    /// </summary>
    public interface IAudiometerCalibration : IMeasurement
    {
        IAudiometerStandard Standard { get; }

        OutputTransducer Output { get; set; }

        SignalType Signal { get; set; }

        int Frequency { get; set; }

        FilterType Filter { get; set; }

        double CalibrationLevel { get; set; }

        CalibrationInfo CalibrationInfo { get; }

        void UpdateConfiguration();

        double CalibrationValue { get; set; }

        double MinCalibrationValue { get; }

        double MaxCalibrationValue { get; }

        IEnumerable<OutputTransducer> SupportedOutputs { get; }
    }

    /// <summary>
    /// Tone and speech standards are chosen by string name from the ToneStandards and
    /// SpeechStandards lists. Free-field lookups take a FreeFieldMode and an int angle, the kind of
    /// value IFreeFieldSetup.GetFreeFieldAngle returns for each output.
    /// </summary>
    public interface IAudiometerStandard
    {
        IEnumerable<string> ToneStandards { get; }
        string CurrentToneStandard { get; set; }
        IEnumerable<string> SpeechStandards { get; }
        string CurrentSpeechStandard { get; set; }
        LevelMode CalibrationMethod { get; set; }
        PreferredCalibrationLevel PreferredCalibrationLevel { get; set; }

        ExtendedRangeMode GetExtendedRangeMode(TransducerType transducer);

        IList<CalibrationInfo> GetCalibrationInfo(TransducerType transducerType, FreeFieldMode freeFieldMode, int freeFieldAngle);

        CalibrationInfo GetAudiometerStandardValue(SignalType signalType, TransducerType transducerType, int frequency, FilterType filterType, FreeFieldMode freeFieldMode, int freeFieldAngle);

        IEnumerable<LevelInfo> GetMaxLevels(SignalType signalType, TransducerType transducerType, IEnumerable<int> frequencies, FilterType standardFilter, LevelMode levelMode, FreeFieldMode freeFieldMode, int freeFieldAngle);

        /// <summary>
        /// One method serves both bounds: returnMaxLevel true asks for the maximum, and false for
        /// the minimum.
        /// </summary>
        double GetMinMaxCalibrationValue(CalibrationInfo calibrationInfo, TransducerType transducerType, LevelMode levelMode, bool returnMaxLevel);

        int GetSpeechReservedRange(TransducerType transducerType);

        /// <summary>
        /// The HL-to-SPL offset is supplied by the caller as a double instead of being looked up
        /// here.
        /// </summary>
        double GetDefaultCalibrationLevel(SignalType signalType, TransducerType transducerType, int frequency, FilterType standardFilter, double hlToSpl);
    }

    public interface ICalibrationChangeNotifier
    {
        void Notify(IEnumerable<OutputCalibrationKey> newValues);
    }

    /// <summary>
    /// Per-output setup comes from GetTransducerSetup, while the free-field setup is a single
    /// shared object. Apply and LoadPreCalibration act on the whole setup.
    /// </summary>
    public interface ICalibrationSetup
    {
        IEnumerable<OutputTransducer> SupportedOutputs { get; }

        IEnumerable<TransducerType> GetSupportedTransducerTypes(OutputTransducer outputTransducer);

        ITransducerSetup GetTransducerSetup(OutputTransducer transducer);

        IFreeFieldSetup FreeFieldSetup { get; }

        void Apply();

        void LoadPreCalibration(IEnumerable<OutputTransducer> outputs);
    }

    public interface ICalibrationValidator
    {
        ValidationError Validate();
        IEnumerable<ValidationErrorEntry> GetErrors();
    }

    /// <summary>
    /// NoError is zero, so a Validate result with no bits set means no error. GetErrors supplies
    /// the individual entries.
    /// </summary>
    [Flags]
    public enum ValidationError
    {
        NoError = 0,
        CustomMaxCalibrationMismatch = 1,

        // Names used by the audiometer core and the device drivers.
        DISMaxHLError = 0x2,
    }

    /// <summary>
    /// Maximum is an int, while Level is a double.
    /// </summary>
    public interface ICustomMaximum : IMeasurement
    {
        bool Active { get; set; }

        IAudiometerStandard Standard { get; }

        OutputTransducer Output { get; set; }

        SignalType Signal { get; set; }

        int Frequency { get; set; }

        double Level { get; set; }

        int Maximum { get; set; }

        void Apply();

        bool ValidateValue(OutputTransducer outputTransducer);
    }

    /// <summary>
    /// Each measurement reports an Ear, an int and a double.
    /// </summary>
    public interface IDailyBiologicalReference : IMeasurement
    {
        event Action<Ear, int, double> NewMeasurement;
    }

    /// <summary>
    /// Errors holds tuples whose element types match the parameters of ErrorOccured. Start returns
    /// a bool, while Stop and Store return nothing.
    /// </summary>
    public interface IFreeFieldAdjustmentModel : INotifyPropertyChanged
    {
        OutputTransducer[] Outputs { get; set; }
        OutputTransducer Output { get; set; }
        IEnumerable<MeasurementEntry> Measurements { get; }
        bool CanStart { get; }
        bool CanStore { get; }
        double Progress { get; set; }
        IEnumerable<Tuple<SignalType, int, int>> Errors { get; }

        bool Start();

        void Stop();

        void Store();

        void Activate();

        event Action<SignalType, int, int> ErrorOccured;
        event Action<int> MeasurementEnded;
    }

    public interface IFreeFieldSetup : ICalibrationNode
    {
        IEnumerable<TransducerType> SupportedTypes { get; }
        TransducerType TransducerType { get; set; }
        FreeFieldConfiguration FreeFieldConfiguration { get; set; }

        int GetFreeFieldAngle(OutputTransducer outputTransducer);

        IEnumerable<FreeFieldConfiguration> SupportedConfigurations();
    }

    public interface IInputCalibration : IMeasurement
    {
        int InputCount { get; }
        int Input { get; set; }
        int InputVoltage { get; }
        int Level { get; set; }
        short Offset { get; set; }
        float Gain { get; set; }

        IEnumerable<short> OffsetLimits { get; }
        IEnumerable<float> GainLimits { get; }
        event VuMeterDelegate VuMeterData;
    }

    /// <summary>
    /// Repeats the members of IInputCalibration and adds Thd and ThdLimits, but does not derive
    /// from it, so an IInputCalibrationThd cannot be used where an IInputCalibration is expected.
    /// </summary>
    public interface IInputCalibrationThd : IMeasurement
    {
        int InputCount { get; }
        int Input { get; set; }
        int InputVoltage { get; }
        int Level { get; set; }
        short Offset { get; set; }
        float Gain { get; set; }
        short Thd { get; set; }

        IEnumerable<short> OffsetLimits { get; }
        IEnumerable<float> GainLimits { get; }
        IEnumerable<short> ThdLimits { get; }
        event VuMeterDelegate VuMeterData;
    }

    public interface ITransducerInformation
    {
        string GetFullName(TransducerType transducerType);
    }

    /// <summary>
    /// Linearized is read-only. Only the type and the serial are set here.
    /// </summary>
    public interface ITransducerSetup
    {
        TransducerType TransducerType { get; set; }
        string Serial { get; set; }
        bool Linearized { get; }
    }

    public interface IUniqueIdProgrammer
    {
        void ProgramCable(OutputTransducer outputTransducer);
    }

    public enum PreferredCalibrationLevel
    {
        StableSpl,
        StableHl,

        // Names used by the audiometer core and the device drivers.
        Hearing_Level = StableHl,
        SPL = StableSpl,
    }

    /// <summary>
    /// The numbers run from 0 to 35 without gaps. Undefined is 0, so a default-initialized field
    /// reads as Undefined.
    /// </summary>
    public enum TransducerType
    {
        Undefined = 0,
        TDH39 = 1,
        HDA200 = 2,
        HDA280 = 3,
        B71 = 4,
        A20 = 5,
        EAR3A = 6,
        EAR5A = 7,
        CIR22 = 8,
        KossR80 = 9,
        Holmco8103 = 10,
        DD45 = 11,
        BKH10 = 12,
        FreeFieldPower = 13,
        FreeFieldLine = 14,
        FreeFieldSpeaker = 15,
        B71Forehead = 16,
        TDH50 = 17,
        TDH50ArtificialEar = 18,
        DD45ArtificialEar = 19,
        EAR3AEarSimulator = 20,
        EAR3AHighImpedance = 21,
        EAR3AHighImpedanceEarSimulator = 22,
        B71HighImpedance = 23,
        B71HighImpedanceForehead = 24,
        HDA300 = 25,
        B81 = 26,
        B81Forehead = 27,
        IP30 = 28,
        IP30EarSimulator = 29,
        IP30HighImpedance = 30,
        IP30HighImpedanceEarSimulator = 31,
        DD450 = 32,
        DD65 = 33,
        Holmco9501Mono = 34,
        DD65v2 = 35,

        // Names used by the audiometer core and the device drivers.
        ActiveSpeaker = 36,
        Airborne3DHPPTF = 37,
        Airborne3DHPPTF_NC = 38,
        Airborne3DHPPTT = 39,
        Airborne3DHPPTT_NC = 40,
        Airborne3DHPTT_HIE = 41,
        Airborne3DInsert = 42,
        Airborne3DInsert_HIE = 43,
        B71BModell1 = 44,
        B71BModell2 = 45,
        B71BModell3 = 46,
        B71BModell4 = 47,
        B71Back = 48,
        BC = 49,
        BEKA = 50,
        BEKAFonoFeldMask = 51,
        BEKAFonoField = 52,
        Bone = 53,
        Bone3D = 54,
        Bone3D_PW = 55,
        BoneConductor = 56,
        BoneConductorLeft = 57,
        BoneConductorRight = 58,
        Calibration = 59,
        DB150 = 60,
        DB150Mittellohr = 61,
        Didel = 62,
        DirectAd = 63,
        EDT_LEFT_ISOCOUP = 64,
        ER3A = 65,
        ER3A1000 = 66,
        ER3A250 = 67,
        ER3A500 = 68,
        ER4BNoise = 69,
        ER4BNoise1000 = 70,
        ER4BNoise250 = 71,
        ER4BNoise500 = 72,
        E_A_RCalFoamInsertP = 73,
        E_A_RCalFoamInsertP30dB = 74,
        E_A_RCalFoamInsertP70dB = 75,
        EarPhoneHDA200 = 76,
        EarPhoneHDA300 = 77,
        EarPhoneSennheiser45 = 78,
        ExternalAmplifier = 79,
        Extra1 = 80,
        Extra1Left = 81,
        Extra1Right = 82,
        Extra2 = 83,
        Extra2Left = 84,
        Extra2Right = 85,
        FlatbedLeft = 86,
        FlatbedRight = 87,
        FreeField = 88,
        FreeFieldF2 = 89,
        FreeFieldF5 = 90,
        FreeFieldLeft = 91,
        FreeFieldRight = 92,
        FreeFieldXXXDetail = 93,
        HeadSet13 = 94,
        HeadSet25 = 95,
        HeadSet300_400 = 96,
        HeadSet300_4000 = 97,
        HeadSet45 = 98,
        HeadSet70 = 99,
        HeadSetBD712A = 100,
        HeadSetIL28023 = 101,
        HeadSetIL28023Occluded = 102,
        HeadSetIL28023_2017 = 103,
        HeadSetIL28023_2017Occ = 104,
        HeadSetNHSHE2 = 105,
        HeadSetSupra2017 = 106,
        IL28023 = 107,
        InsertInterin35H = 108,
        InsertInterin35H3kMapped = 109,
        InsertInterin35HMapped = 110,
        InsertInterinP8A35H = 111,
        InsertInterinP8A35H3kMapped = 112,
        InsertInterinP8A35HMapped = 113,
        InternalAmplifier = 114,
        IpzHda200 = 115,
        LeftInsert = 116,
        MHC = 117,
        None = 118,
        NotSelected = 119,
        Off = 120,
        Phone = 121,
        PhoneLeft = 122,
        PhoneRight = 123,
        RadioEar_B71 = 124,
        RadioEar_B71Back = 125,
        RadioEar_B81 = 126,
        RadioEar_B81Back = 127,
        RightInsert = 128,
        RionB71 = 129,
        Sennheiser25 = 130,
        SennheiserHDA200_8000 = 131,
        SoundField = 132,
        Supraaural = 133,
        Supraaural50 = 134,
        TD06Tdh39 = 135,
        TDH49 = 136,
        TDH50FB = 137,
        TDH50P = 138,
        Telefon = 139,
        _50 = 140,
    }
}

namespace ZALNERO.Common.GeneralHardware.Audiometer.DataExchange
{
    /// <summary>
    /// Backed by sbyte (-128 to 127). The failure codes run down from -127 to -119, and the two
    /// positive codes are 92 and 99.
    /// </summary>
    public enum Error : sbyte
    {
        Ok = 0,
        NoResponse = 92,
        NotMeasured = 99,
        NoResponseReTest = -127,
        MaxPresentationsReTest = -126,
        ErrorE1NoResponse = -125,
        MaxPresentations = -124,
        RetestFailure = -123,
        SwitchNotReleased = -122,
        ResponseNoTone = -121,
        FailedToEstablishSecondThreshold = -120,
        NoResponseThreeFrequencies = -119,
    }

    public interface ISession
    {
        DateTime Created { get; }

        ulong ClientId { get; }
        bool Tagged { get; }
        ulong ExaminerId { get; }
        DateTime CalibrationDate { get; }
        DateTime LastDailyCheck { get; }
        IList<int> Frequencies { get; }
        IList<ThresholdValue> LeftThresholds { get; }
        IList<ThresholdValue> RightThresholds { get; }
    }

    /// <summary>
    /// Sessions are addressed by their ISession.Created value, so that timestamp is what a caller
    /// passes to Delete.
    /// </summary>
    public interface ISessionList : IEnumerable<ISession>
    {
        void Load();
        void Delete(DateTime createdDateTime);
    }
}

namespace ZALNERO.Common.GeneralHardware.Audiometer.RemoteControl
{
    /// <summary>
    /// Paused state is visible both as IsPaused and through State, which has three separate paused
    /// members. LastError uses the DataExchange error codes.
    /// </summary>
    public interface ISimpleAutoTest : INotifyPropertyChanged, IMeasurement
    {
        void Pause();
        void Resume();
        bool IsPaused { get; }
        int Frequency { get; }
        int Level { get; }
        State State { get; }
        Side Side { get; }
        DataExchange.Error LastError { get; }
        ulong ExaminerId { get; set; }
        ulong SubjectId { get; set; }
    }

    public enum Side
    {
        Undefined = 0,
        Left,
        Right
    }

    /// <summary>
    /// Backed by byte, so every value fits from 0 to 255.
    /// </summary>
    public enum State : byte
    {
        Undefined = 0,
        Manuel = 1,
        PlayingWave = 2,
        PreMessage = 3,
        PostMessage = 4,
        Phase1 = 5,
        Phase2 = 6,
        Phase3 = 7,
        Paused = 8,
        PausedManual = 9,
        PausedAutotest = 10,
        DoneNotify = 11,
        Done = 12,
    }
}

namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    public enum ArmstongSwitch : ushort
    {
        FreeFieldAmplifier = 0,
        VisualReinforcementAudiometry1 = 1,
        VisualReinforcementAudiometry2 = 2,
        VisualReinforcementAudiometry3 = 3,
    }

    public delegate void BatteryLevelChangedDelegate(int level);

    /// <summary>
    /// Undefined to Low take 0 to 3 implicitly, Removed is set to 5, and no member has the value 4.
    /// </summary>
    public enum BatteryStatus
    {
        Undefined,
        Full,
        Charging,
        Low,
        Removed = 5
    }

    public delegate void BatteryStatusChangedDelegate(BatteryStatus batteryStatus);

    /// <summary>
    /// NoChange is listed first but is 4. PC is 0, and Printer, Off and Remote follow implicitly as
    /// 1, 2 and 3.
    /// </summary>
    public enum BluetoothStatus
    {
        NoChange = 4,
        PC = 0,
        Printer,
        Off,
        Remote
    }

    public enum DialCommand
    {
        Wriggle = 0x0000,
        TurnClockwise = 0x0001,
        TurnCounterClockwise = 0x0002,
        PowerOn = 0x0003,
        PowerOff = 0x0004
    }

    public enum DirectoryLocation
    {
        Application = 0,
        Calibration = 1,
        WaveFiles = 2,
        User = 3,
        ClientData = 4,
        UserWaveFiles = 5,
        DspCode = 6,
    }

    public enum DspErrorInfo
    {
        PumpIsNotRunning = 0x0800,
        PumpCircuitFailMainBoard = 0x0801,
        PumpCircuitFailShoulderBox = 0x0802,
        PressureMainBoardCalibrationBlank = 0x0803,
        PressureShoulderBoxCalibrationBlank = 0x0804,
        PressureMainBoardCalibrationFail = 0x0805,
        PressureShoulderBoxCalibrationFail = 0x0806
    }

    public delegate void ErrorStatusDelegate(DspErrorInfo errorInfo);

    /// <summary>
    /// Each error is a separate bit, so several can be reported together. For example, 0x0A means
    /// UsbPower plus Supply5vFail.
    /// </summary>
    [Flags]
    public enum HardwareError
    {
        None = 0,
        HardwareFault = 0x01,
        UsbPower = 0x02,
        Supply12vCurrent = 0x04,
        Supply5vFail = 0x08,
        SdCard = 0x010,
        DspError = 0x020,
        Supply5v12vCurrent = 0x40
    }

    public delegate void HardwareErrorDelegate(HardwareError error);

    public interface IAudioFile
    {
        IEnumerable<CultureInfo> AvailableCultureInfo { get; }
        CultureInfo CultureInfo { get; set; }
        byte[][] Files { get; }
    }

    public interface IAudioFiles
    {
        IEnumerable<IAudioFile> Files { get; }
        IAudioFile AddFile();
        void RemoveFile(IAudioFile audioFile);
        string Filename { get; set; }
        void LoadLocal();
        void Load(byte[] data);
        void SaveLocal();
        void Transfer();
        event Action<int> ProgressChanged;
    }

    public interface IAudiometerKeyboard
    {
        event KeyChangeEvent KeyDown;
        event KeyChangeEvent KeyUp;

        void Calibrate();

        bool IsDialesLose { get; set; }
    }

    /// <summary>
    /// Exposes progress both as a property and through ProgressChanged, besides
    /// INotifyPropertyChanged.
    /// </summary>
    public interface IAutoFirmwareUpdater : INotifyPropertyChanged
    {
        bool Enabled { get; set; }
        bool Active { get; }
        double Progress { get; }
        event Action<double> ProgressChanged;
    }

    /// <summary>
    /// Write-only, so the current backlight level cannot be read back through this contract.
    /// </summary>
    public interface IBacklightControl
    {
        int Level { set; }
    }

    /// <summary>
    /// The whole backup is a single byte array, which Restore takes back in the same form.
    /// </summary>
    public interface IBackupRestore
    {
        byte[] Backup();

        void Restore(byte[] data);
    }

    public interface IBatteryIndicator
    {
        int Level { get; }
        BatteryStatus Status { get; }
        event BatteryStatusChangedDelegate BatteryStatusChanged;
        event BatteryLevelChangedDelegate BatteryLevelChanged;
    }

    public interface IBluetoothSetup
    {
        void PerformAutoSetup();
        void SendCommand(String command);
        String ReadBuffer();

        int BaudRate { get; set; }
        BluetoothStatus BluetoothStatus { get; set; }

        bool TestSetup();
        void ClearPairing();
    }

    public interface IButtonHandler
    {
        bool IsPressed { get; set; }

        event Action ButtonDown;
        event Action ButtonUp;
    }

    public interface IButtonHandlers
    {
        IButtonHandler Left { get; }
        IButtonHandler Right { get; }
        IButtonHandler StartStop { get; }
    }

    /// <summary>
    /// Locking takes a company name, while unlocking and activation take only the password bytes
    /// and the company Guid. RequestActivate passes a byte array to its handler.
    /// </summary>
    public interface ICalibrationLock
    {
        bool IsLocked { get; }
        string CompanyName { get; }

        bool LockDevice(byte[] password, Guid companyId, string companyName);

        bool UnlockDevice(byte[] password, Guid companyId);

        bool CheckCompanyId(Guid companyId);

        bool ActivateCalibration(byte[] password, Guid companyId);

        bool IsActivated { get; }

        event Action<byte[]> RequestActivate;
    }

    /// <summary>
    /// State and Current are read-only, while ChargerPresent and UsbPresent can also be set.
    /// ReadState is a separate call from reading the properties.
    /// </summary>
    public interface IChargingState
    {
        bool ChargerPresent { get; set; }

        double Current { get; }

        double State { get; }

        bool UsbPresent { get; set; }

        void ReadState();
    }

    /// <summary>
    /// Registers are addressed by int id. SetPage is a separate call from the register reads and
    /// writes, and ReadAll returns a list of byte arrays.
    /// </summary>
    public interface ICodecSetup
    {
        List<byte[]> ReadAll();
        byte[] ReadSingleReg(int regId);
        void SetPage(int pageId);
        void SetSingleReg(int regId, int value);
    }

    /// <summary>
    /// Configuration is grouped by MeasurementGroup, with one section per key.
    /// </summary>
    public interface IConfigurationData
    {
        IDictionary<MeasurementGroup, IConfigurationSection> ConfigurationSections { get; }
    }
}
