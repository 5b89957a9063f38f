/*
 * Configures a reflex screening run with the probe, stimulus, level stepping and timing properties
 * of the full reflex contract. It lacks that contract's reflex type, drift compensation,
 * smoothing, confirmation and display options and has no Halt method. Results come only through
 * events. EndOfSubReflex, ReflexStart and ReflexPressureLevel reuse the reflex delegates, but
 * NewMeasurement here is an Action of an int and three doubles rather than
 * NewReflexMeasurementDelegate. A delegate instance built for one type therefore cannot be added
 * to the other, although the same method can subscribe to both.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// Interface of Reflex Screener measurement
  /// </summary>
  public interface IReflexScreenerMeasurement : IMeasurement
  {
    #region Properties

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
    /// Sensitivity of the reflex detection higher sensitivity means higher reflex amplitude is required to detect the reflex
    /// </summary>
    AutoReflexSensitivity Sensitivity { get; set; }

    /// <summary>
    /// Integer kept beside Sensitivity, whose presets equal 20, 30, 50 and 80 with Custom at -1.
    /// The interface does not say how the two relate, so set both when the value matters.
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

    #endregion // Properties

    #region Events

    /// <summary>
    ///End of subreflex event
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
    /// Compliance during Test vs actual Pressure
    /// </summary>
    event Action<int, double, double, double> NewMeasurement;


    /// <summary>
    /// Actual Pressure Measured
    /// </summary>
    event Action<double> ActualPressureMeasured;
    /// <summary>
    /// Takes two unnamed doubles. The reflex contract declares an Action&lt;double, double&gt;
    /// event of the same shape, so one handler method can serve both.
    /// </summary>
    event Action<double, double> BaseComplianceMeasured;

    #endregion // Events
  }
}
