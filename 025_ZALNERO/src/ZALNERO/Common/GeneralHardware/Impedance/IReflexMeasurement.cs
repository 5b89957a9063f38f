/*
 * Defines the contract for an acoustic reflex test: the caller sets probe tone, stimulus, test
 * pressure, level stepping, timing and detection options through properties, stops a run with
 * Halt, and gets all data back through events. Per the property summaries, StartLevel 70,
 * LevelIncrement 5 and MaxLevel 100 give the stepped levels 70, 75 and so on up to 100, seven
 * steps in all. NewMeasurement streams time, impedance, stimulus level and pressure, and
 * EndOfSubReflex closes each step with a detection flag, mean of area and deviation. The delegates
 * declared here are also used by the decay, latency, screener and wideband contracts.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// Interface of Reflex measurement
  /// </summary>
  public interface IReflexMeasurement : IMeasurement 
  {
    #region Properties

    /// <summary>
    /// Type of the reflex, fixed or growth
    /// </summary>
    ReflexType ReflexType { get; set; }

    /// <summary>
    /// Set Pressure before Measuring
    /// </summary>
    bool SetPressureBeforeMeasuring { get; set; }

    /// <summary>
    /// Pressure in daPa for the Test
    /// </summary>
    double TestPressure { get; set; }

    /// <summary>
    /// Frequency in kHz of the tone to be generated in the ear under test
    /// </summary>
    int TympFrequency { get; set; }

    /// <summary>
    /// Level in dB SPL of the tone to be generated in the ear under test
    /// </summary>
    double TympLevel { get; set; }

    /// <summary>
    /// Type of the stimulus, pure tone or narrow band
    /// </summary>
    ReflexStimulusType StimulusType { get; set; }

    /// <summary>
    /// Frequency in Hz of the of the narrow band, Hz value between 200 - 2000 (DSP connectors).
    /// For TITAN use preset frequencies
    /// </summary>
    int StimulusFrequency { get; set; }

    /// <summary>
    /// Ipsi , Contra - selection of the Output transducer
    /// </summary>
    OutputType OutputType { get; set; }

    /// <summary>
    /// Increment of the stimulus level from subreflex to subreflex
    /// </summary>
    double LevelIncrement { get; set; }

    /// <summary>
    /// Starting level in dB SPL of the stimulisus
    /// </summary>
    double StartLevel { get; set; }

    /// <summary>
    /// Maximum level in dB SPL of the stimulisus
    /// </summary>
    double MaxLevel { get; set; }

    /// <summary>
    /// Activate Autostart after each subreflex
    /// </summary>
    bool AutoStart { get; set; }

    /// <summary>
    /// Autostop if reflex threshold was found
    /// </summary>
    bool AutoStop { get; set; }

    /// <summary>
    /// Activate Autostop even if the tympanometer is not able to calculate the tympanogram
    /// </summary>
    bool ForcedStart { get; set; }

    /// <summary>
    /// Sensitivity of the reflex detection higher sensitivity means higher reflex amplitude is required to detect the reflex
    /// </summary>
    AutoReflexSensitivity Sensitivity { get; set; }

    /// <summary>
    /// Integer setting kept beside the Sensitivity enum. The named AutoReflexSensitivity presets
    /// have the values 20, 30, 50 and 80, and Custom is -1, so (int)AutoReflexSensitivity.Normal is
    /// 50. Nothing in this interface links the two properties, so a caller cannot assume that
    /// setting one also updates the other.
    /// </summary>
    int SensitivityValue { get; set; }

    /// <summary>
    /// Pulse reflex time in ms
    /// </summary>
    int OnTime { get; set; }

    /// <summary>
    /// Time beetween two subreflexes in ms
    /// </summary>
    int OffTime { get; set; }

    /// <summary>
    /// Type of the reflex pulse, whether the reflex will be pulse or continous
    /// </summary>
    ReflexPulseType ReflexPulseType { get; set; }

    /// <summary>
    /// Drift compensation for infants should be performed
    /// </summary>
    bool DriftCompensation { get; set; }

    /// <summary>
    /// Pressure compensation performed if the ear canal volume changes during the reflex measurement
    /// </summary>
    bool PressureCompensation { get; set; }

    /// <summary>
    /// Auto Gain Control is used if the ear canal volume changes or the energy loss increases if due to drift compensation
    /// </summary>
    /// <remarks>
    /// If false and DriftCompensation is on that subtest will be taken to material but will be dig-out and not valid
    /// </remarks>
    bool AutomaticGainControl { get; set; }

    /// <summary>
    /// Additional condition to detect the reflex (two of three have to match)
    /// </summary>
    bool UseIntegrationInReflexdetection { get; set; }

    /// <summary>
    /// TRUE - Permanent pumping during the measurement to simulate Tensor Tympani
    /// </summary>
    bool PumpActiveBetweenreflexes { get; set; }

    /// <summary>
    /// Numer of samples to be averaged 2^x
    /// </summary>
    int SmoothingIndex { get; set; }

    /// <summary>
    /// After reflex threshold detection Tympanometer will present Brackets icon which will allow manual confirm the reflex existence
    /// </summary>
    bool ConfirmReflex { get; set; }

    /// <summary>
    /// Display options for reflex measurement
    /// </summary>
    IMultiReflexDisplay DisplayOptions { get; }

    #endregion Properties

    #region Methods
    /// <summary>
    /// Stop Tympanometer measurement
    /// </summary>
    void Halt();
    /// <summary>
    /// Takes no arguments and returns nothing, so anything it completes must already be held in the
    /// properties set before the call. Because it gives no result back, the caller learns how the
    /// run goes from the events below and not from this call.
    /// </summary>
    void EndInitialize();

    #endregion Methods

    #region Events

    /// <summary>
    /// New measurement complete (basic functionality)
    /// </summary>
    event NewReflexMeasurementDelegate NewMeasurement;

    /// <summary>
    /// End of subreflex event
    /// </summary>
    event EndOfSubReflexDelegate EndOfSubReflex;

    /// <summary>
    /// Event where the measurement start
    /// </summary>
    event ReflexStartDelegate ReflexStart;

    /// <summary>
    /// Event where preset and real Pressure level is returned
    /// </summary>
    event ReflexPressureLevelDelegate ReflexPressureLevel;

    /// <summary>
    /// Compliance during Test vs Actual Pressure
    /// </summary>
    event Action<int, double, double, double> CompliancePhaseMeasured;

    /// <summary>
    /// Actual Pressure Measured
    /// </summary>
    event Action<double> ActualPressureMeasured;

    /// <summary>
    /// Base compliance for pressure compensation
    /// </summary>
    event Action<double, double> BaseComplianceMeasured;

    #endregion Events
  }

  /// <summary>
  /// Delegate function type for the reflex measurement result event
  /// </summary>
  public delegate void NewReflexMeasurementDelegate(int time, double impedance, double stimulusLevel, double pressureLevel);

  /// <summary>
  /// Delegate function type for the end of subreflex event
  /// </summary>
  public delegate void EndOfSubReflexDelegate(bool reflexDetected, double meanOfArea, double deviation);

  /// <summary>
  /// Delegate function type for the reflex start event
  /// </summary>
  public delegate void ReflexStartDelegate(double level, double pressure);

  /// <summary>
  /// Delegate function type for the pressure level event
  /// </summary>
  public delegate void ReflexPressureLevelDelegate(double pressureLevel);
}
