/*
 * Named integer codes shared by the impedance contracts for reflex settings, error reporting,
 * pressure handling, pump speed, gradient display and tympanogram type. Many values are explicit
 * and not contiguous, so compare members by name rather than by numeric order.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  public enum AutoReflexSensitivity
  {
    VerySentitive = 20,
    Sentitive = 30,
    Normal = 50,
    Robust = 80,
    Custom = -1,
  }

  public enum ErrorCode
  {
    NoError = 0,
    UndefinedError = -1,
    ReflexLevelNotFound = 1,
    LevelTooHigh = 2,
    ShoulderBoxNotConected = 3,
    ProbeNotConnected = 4,
    ProbeRemovedFromEarUnderTest = 5,
    PressureCalibrationLevelOutOfRange = 6,
    ProbeNotCalibrated = 7,
    ProbeNotWbtCalibrated = 8,
    PumpLeakingError = 9,
    Blocking = 10,
    BufferOverflow = 11,
    CalibrationOutOfRange = 12,
  }

  public enum PressureValueType
  {
    Absolute = 0,
    Relative = 1,
    Halt = 2,
    PassiveHalt = 3,
  }

  public enum ReflexPulseType
  {
    Continuous = 0,
    Pulsed = 1,

    // Names used by the audiometer core and the device drivers.
    ChirpPulse = 2,
    NormalPulse = Pulsed,
  }

  /// <summary>
  /// PureTone, NarrowBand, LowPass, HighPass, BroadBand and Click have the same numbers as the
  /// matching SignalType members (0, 1, 2, 4, 8 and 20). A numeric cast between the two enums keeps
  /// those six.
  /// </summary>
  public enum ReflexStimulusType
  {
    PureTone = 0,
    NarrowBand = 1,
    LowPass = 2,
    HighPass = 4,
    BroadBand = 8,
    CustomSignal = 10,
    Click = 20,
    External = 40,
    None = 80,
    PulsePureTone = 81,
    PulseNarrowBand = 82,
    PulseLowBandNoise = 83,
    PulseHighBandNoise = 84,
    PulseBroadBandNoise = 85,
    PulseCustom = 86,
    PulseClick = 87,

    // Names used by the audiometer core and the device drivers.
    NarrowBandNoiseWithDecay = 88,
    Short1kHz = 89,
    Short500Hz = 90,
    NarrowBandNoise = NarrowBand,
    Tone = PureTone,
    WidebandNoise = BroadBand,
  }

  public enum ReflexType
  {
    Fixed = 0,
    Growth = 2,
  }

  public enum SweepType
  {
    Linear = 0,
    Octave = 1,
  }

  public enum TympGradientDisplay : short
  {
    Pressure = 0,
    Volume = 1,
    Percentage = 2,
  }

  /// <summary>
  /// VerySlow is 16 and Slow is 0, so sorting by value does not follow the speed names.
  /// </summary>
  public enum TympPumpSpeed
  {
    VerySlow = 16,
    Slow = 0,
    Medium = 1,
    High = 2,
    Auto = 4,
    AutoFast = -600,
    Custom = -1,
  }

  public enum TympTerminology
  {
    Compliance = 0,
    Admittance = 1,
  }

  /// <summary>
  /// No member is 0, so default(TympType) is an unnamed value.
  /// </summary>
  public enum TympType
  {
    Normal = 1,
    Reversed = 2,
    EtfNonPerforated = 7,
  }
}
