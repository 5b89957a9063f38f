/*
 * Shared enums for settings, test types, signals, states and results, many of them written to XML.
 * XmlSerializer stores a member by its name unless the member carries XmlEnum, in which case the
 * given string is stored instead. Renaming a plain member or changing an XmlEnum string therefore
 * stops existing XML from reading back. Several enums use explicit numbers so their values line up
 * with Signal or combine as flags.
 */
using System;
using System.Xml.Serialization;
using Dratelio.Paris;


namespace Dratelio.Paris.InterfaceTypes
{
  public enum AppLibTestData
  {
    A,
    B,
    C
  }

  public enum AppLibTestData2
  {
    A,
    B,
    C
  }

  public enum AudiometryLevelUnit
  {
    HL,
    SPL
  }

  public enum AudiometryTestType
  {
    Tone,
    ToneStenger,
    ToneHf,
    Speech,
    Freiburger,
    QuickSin,
    Sisi,
    SpeechStenger,
    ToneDecay,
    Ablb,
    MasterHearingAid,
    Mlb,
    Langenbeck
  }

  public enum BoneLineStyle
  {
    Dashed,
    Solid,
    NoLine
  }

  /// <summary>
  /// UserInterface (0x03) is DeviceUserInterface | DesktopComputerUserInterface, and All (0x0F)
  /// combines all four single bits; for example, (type &amp; ClientType.UserInterface) != 0 is true
  /// for either user interface.
  /// </summary>
  [Flags]
  public enum ClientType
  {
    None = 0x00,
    DeviceUserInterface = 0x01,
    DesktopComputerUserInterface = 0x02,
    UserInterface = 0x03,
    PrintApp = 0x04,
    DesktopComputerViewer = 0x08,
    All = 0x0F
  }

  public enum DateFormat
  {
    Date_MM_SLASH_dd_SLASH_yyyy,
    Date_dd_SLASH_MM_SLASH_yyyy,
    Date_dd_DOT_MM_DOT_yyyy,
    Date_yyyy_SLASH_MM_SLASH_dd
  }

  public enum DefaultSpeechTest
  {
    SpeechAudiometry,
    Freiburger
  }

  public enum EarSide
  {
    /// <summary>
    /// XmlEnum makes the XML hold the digit, so Left is written as "1".
    /// </summary>
    [XmlEnum("0")]
    Right = 0,

    [XmlEnum("1")]
    Left = 1,
  }

  /// <summary>
  /// Numbering starts at 1, so default(Feature), which is 0, is not a named member.
  /// </summary>
  public enum Feature
  {
    PcConnection=1,
    HighFrequency=2,
    ExtendedSpecialTests = 3
  }

  public enum FeatureStatus
  {
    Disabled,
    Enabled,
    Upgradable,
    Upgraded
  };

  public enum FrequencyControl
  {
    Remain,
    Wrap,
    Back
  }

  public enum InputCalibrationSignal
  {
    Mic,
    Aux,
    Wave
  }

  public enum LevelChange
  {
    Remain,
    Default,
    Minus30,
    Minus20,
    Minus10,
    Plus10,
    Plus20
  }
  
  /// <summary>
  /// LockTrack (0x03) equals Lock | Track; Unlocked is 0, so HasFlag(Unlocked) is always true and
  /// the unlocked state must be checked by equality.
  /// </summary>
  [Flags]
  public enum LockAndTrack
  {
    [XmlEnum("0")]
    Unlocked = 0x00,
    [XmlEnum("1")]
    Lock     = 0x01,
    [XmlEnum("2")]
    Track    = 0x02,
    [XmlEnum("3")]
    LockTrack= 0x03
  }

  public enum LoginResult
  {
    Unknown, 
    Successful, 
    Failed
  }

  public enum MarketingName
  {
    MA42,
    MA52
  }

  /// <summary>
  /// Values are explicit and not sequential, so conversions must go by cast to these exact numbers,
  /// not by position.
  /// </summary>
  public enum Microphone
  {
    Internal = 17, // internal
    External = 8 //external
  }

  public enum MonitorSignal
  {
    ToneTestSignal,
    ToneTestNoise,
    SpeechTestSignal,
    SpeechTestNoise
  }

  public enum PaperFormat
  {
    A4, 
    Letter
  }

  public enum PresenterDuration
  {
    Duration200 = 200,
    Duration300 = 300,
    Duration400 = 400,
    Duration500 = 500,
    Duration700 = 700,
    Duration1000 = 1000,
    Duration2000 = 2000,
    Duration3000 = 3000,
    UserControlled = -1,
  }

  public enum PrintAppState
  {
    Unknown,
    NotRunning,
    Idle,
    Error,
    Processing,
    Printing,
    Canceled,
    PrinterNotConnected,
    PrinterError,
    CreatingPdf,
    UsbDriveNotConnected,
    PdfError
  }

  public enum PrinterType
  {
    ThermalPrinter = 0,
    PrintToPDF = 1
  }

  public enum PtaCalculationMethod
  {
    Standard,
    Extended
  }

  public enum PulseLength
  {
    PulseLength250ms = 250,
    PulseLength500ms = 500
  }

  public enum Region
  {
    International,
    Germany,
    USA,
    Japan,
    China
  }

  /// <summary>
  /// Right and Left carry the same numbers and XmlEnum strings as EarSide, so an EarSide casts to
  /// ResultEarSide unchanged; cast back, Binaural (2) gives no named EarSide.
  /// </summary>
  public enum ResultEarSide
  {
    [XmlEnum("0")]
    Right = 0,

    [XmlEnum("1")]
    Left = 1,

    [XmlEnum("2")]
    Binaural = 2
  }

  /// <summary>
  /// Some test screens, such as Sisi and Langenbeck, share names with AudiometryTestType members
  /// but not numbers (Sisi is 6 there and 17 here), so a cast between the two enums does not map
  /// them.
  /// </summary>
  public enum Screen
  {
    None,
    ToneAudiometryTest,
    SpeechAudiometryTest,
    ToneStengerTest,
    SettingsMenu,
    BasicSettings,
    ToneSettings,
    SpeechSettings,
    DeviceInformation,
    LicenseManagement,
    Service,
    Production,
    SpecialTestsMenu,
    ToneHfTest,
    RD,
    FreiburgerTest,
    QuickSin,
    Sisi,
    SpeechStengerTest,
    ToneDecay,
    Ablb,
    MasterHearingAid,
    Mlb,
    Langenbeck
  }

  /// <summary>
  /// Only Tone has an explicit value and the rest count up from it, so each number equals its
  /// XmlEnum string; for example, PediatricNoise is 9 and is written as "9". Adding a member
  /// anywhere but the end would break that match.
  /// </summary>
  public enum Signal
  {
    [XmlEnum("0")]
    Tone = 0,

    [XmlEnum("1")]
    NarrowBandNoise,

    [XmlEnum("2")]
    WhiteNoise,

    [XmlEnum("3")]
    Microphone,

    [XmlEnum("4")]
    Auxiliary1,

    [XmlEnum("5")]
    Auxiliary2,

    [XmlEnum("6")]
    SpeechNoise,

    [XmlEnum("7")]
    WaveFilePrimary,

    [XmlEnum("8")]
    WaveFileSecondary,

    [XmlEnum("9")]
    PediatricNoise
  }

  public enum SignalUsage
  {
    Input,
    Masking
  }

  public enum SimpleFilterType
  {
    [XmlEnum("0")]
    AutoLinear,
    [XmlEnum("1")]
    EquivalentFreeField
  }

  public enum SpeechAudiometryDisplayMode
  {
  Table,
  Diagram
}

  /// <summary>
  /// Microphone is 0 and the others follow, matching their XmlEnum strings 0 to 5; these numbers
  /// differ from Signal's (Microphone is 3 there), so the two enums do not convert by cast.
  /// </summary>
  public enum SpeechAudiometrySignal
  {
    [XmlEnum("0")]
    Microphone = 0,
  
    [XmlEnum("1")]
    Aux1,
  
    [XmlEnum("2")]
    Aux2,
  
    [XmlEnum("3")]
    Noise,

    [XmlEnum("4")]
    WavePrimary,

    [XmlEnum("5")]
    WaveSecondary
  }

  /// <summary>
  /// Values 2 and 6 are the Signal numbers of WhiteNoise and SpeechNoise.
  /// </summary>
  public enum SpeechNoiseType
  {
    [XmlEnum("2")]
    White = 2,

    [XmlEnum("6")]
    Speech = 6
  }

  public enum SpeechTestType
  {
    SRT,
    WRS,
    MCL,
    UCL,
    Numbers,
    Words,
    QuickSin,
    SrtAided,
    WrsAided,
    NumbersAided,
    WordsAided
  }

  /// <summary>
  /// Numbering starts at 1, so 0 is no named start screen.
  /// </summary>
  public enum StartScreen
  {
    [XmlEnum("1")]
    Tone = 1,
    [XmlEnum("2")]
    Speech = 2,
  }

  public enum SymbolSet
  {
    Standard,
    Japan,
    UK,
    Australia,
    HongKong
  }

  public enum ToneAudiometryDisplayMode
  {
    TwoAudiograms,
    OneAudiogram
  }

  public enum ToneAudiometrySignal
  {
    Tone,
    Noise,
    PediatricNoise
  }

  public enum ToneDecayResult
  {
    Incomplete,
    Pass,
    Refer
  }

  /// <summary>
  /// Values 1 and 2 match Signal.NarrowBandNoise and Signal.WhiteNoise.
  /// </summary>
  public enum ToneNoiseType
  {
    [XmlEnum("1")]
    NarrowBand = 1,

    [XmlEnum("2")]
    White = 2,
  }

  /// <summary>
  /// Pulse and Warble are single bits and PulseAndWarble (0x03) is both; Steady (0) means neither,
  /// so it is tested by equality because HasFlag(Steady) is always true.
  /// </summary>
  [Flags]
  public enum ToneSignalType
  {
    [XmlEnum("0")]
    Steady = 0x00,

    [XmlEnum("1")]
    Pulse = 0x01,

    [XmlEnum("2")]
    Warble = 0x02,

    [XmlEnum("3")]
    PulseAndWarble = 0x03
  }

  public enum ToneTestType
  {
    HL,
    MCL,
    UCL,
    Aided
  }

  /// <summary>
  /// Explicit values 0 to 5 with matching XmlEnum strings; None is 5, not 0, so default(Transducer)
  /// is Phone.
  /// </summary>
  public enum Transducer
  {
    [XmlEnum("0")]
    Phone = 0,

    [XmlEnum("1")]
    Insert = 1,

    [XmlEnum("2")]
    InsertMasking = 2,

    [XmlEnum("3")]
    Bone = 3,

    [XmlEnum("4")]
    Speaker = 4,

    [XmlEnum("5")]
    None = 5
  }

  public enum UserGroup
  {
    User,
    Service,
    Production,
    Master
  }

  /// <summary>
  /// default(WordRecognitionState) is NotEstimated, the 0 value.
  /// </summary>
  public enum WordRecognitionState
  {
    [XmlEnum("0")]
    NotEstimated = 0, //Enable State Speech Test

    [XmlEnum("1")]
    NotRecognized = 1, //Word Not Recognized State Speech Test

    [XmlEnum("2")]
    Recognized = 2 //Word Recognized State Speech Test
  }
}
