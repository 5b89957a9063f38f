/*
 * Configures a reflex latency test with the same settings and events as the decay contract, plus
 * MeasurementCount and MeasurementPause. Following the summaries, Duration 500 and OffTime 1000
 * keep the stimulus on for 0.5 s and off for 1 s. The level is either the fixed Level or the
 * result of the automatic search between StartSearchLevel and MaxSearchLevel. The latency figure
 * arrives as one double through NewMeasurement, and per-sample data arrives through
 * NewReflexMeasurement. The file also declares the single-value delegates used for latency and for
 * decay.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// General Latency interface
  /// </summary>
  public interface ILatencyMeasurement : IMeasurement
  {
    #region Properties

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

    bool PressureCompensation { get; set; }

    /// <summary>
    /// Ipsi , ContraPhone, ContraMainbord-Selection of the Output transducer
    /// </summary>
    OutputType OutputType { get; set; }

    /// <summary>
    /// Start acquisition when the probe is inserted bit enough or wait for forcedStart
    /// </summary>
    bool AutoStart { get; set; }

    /// <summary>
    /// Force start if the fitb <> 0
    /// </summary>
    bool ForcedStart { get; set; }

    /// <summary>
    /// Start activation of the stimulus with level searching functionalaity or not
    /// </summary>
    bool AutomaticLevelSearch { get; set; }

    /// <summary>
    /// Starting level for the stmuls to reach the compliance from 160 ml/daPa 
    /// </summary>
    double StartSearchLevel { get; set; }

    /// <summary>
    /// Maximal level allowed leavel for the stimulus entering the ear
    /// </summary>
    double MaxSearchLevel { get; set; }

    /// <summary>
    /// Warning level for the level search algorithem which will cause to decrease the stimulus entering 
    /// the ear at this level
    /// </summary>
    double SearchWarningLevel { get; set; }

    /// <summary>
    /// Fixed stimulus level. The decay contract documents its property of the same name as the one
    /// used when AutomaticLevelSearch is false.
    /// </summary>
    double Level { get; set; }

    /// <summary>
    /// Time that the stimulus will be in the ear in ms
    /// </summary>
    int Duration { get; set; }

    /// <summary>
    /// Time that the stimulus will be removed from the ear in ms
    /// </summary>
    int OffTime { get; set; }

    /// <summary>
    /// Display options for latency measurement
    /// </summary>
    IReflexDisplay DisplayOptions { get; }

    /// <summary>
    /// Autex specific described in Impedance connector
    /// </summary>
    /// <remarks>
    /// Normaly the impedance is only calculated until a reflex is detected. With the help of this flag
    /// and DriftCompensation the impedance is kept throughout the measurement, this flag is normally used
    /// when measuring infants.
    /// </remarks>
    bool AutomaticGainControl { get; set; }

    /// <summary>
    /// Measurement count
    /// </summary>
    int MeasurementCount { get; set; }

    /// <summary>
    /// Measurement pause
    /// </summary>
    int MeasurementPause { get; set; }

    /// <summary>
    /// Specific to paris connectors. Not used.
    /// </summary>
    bool DriftCompensation { get; set; }

    #endregion

    #region Events

    /// <summary>
    /// New measurement is ready event
    /// </summary>
    event NewReflexMeasurementDelegate NewReflexMeasurement;

    /// <summary>
    /// Carries one double, as the decay contract's NewMeasurement does, but through a different
    /// delegate type. Instances do not convert between the two, although one handler method can
    /// subscribe to both.
    /// </summary>
    event NewLatencyMeasurementDelegate NewMeasurement;

    /// <summary>
    /// Event where the measurement start
    /// </summary>
    event ReflexStartDelegate ReflexStart;

    /// <summary>
    /// Actual Pressure Measured
    /// </summary>
    event Action<double> ActualPressureMeasured;

    /// <summary>
    /// Compliance during Test vs actual Pressure
    /// </summary>
    event Action<double> NewMeasurementCompliance;

    /// <summary>
    /// Compliance during Test vs Actual Pressure
    /// </summary>
    event Action<double, double, double, double> CompliancePhaseMeasured;

    /// <summary>
    /// Raw compliance before test is carried out.
    /// </summary>
    /// <remarks>
    /// If the compliance reading is stable for some amount of data, then this event will be fired. Useful for monitoring
    /// the compenstion needed and for exmple adjust the amply / dsp level accordingly .
    /// </remarks>
    event Action<double, double> BaseComplianceMeasured;
    #endregion
  }

  /// <summary>
  ///  Old decay test
  /// </summary>
  public delegate void NewLatencyMeasurementDelegate(double latency);
  /// <summary>
  /// Used by IDecayMeasurement.NewMeasurement to report one decay value as a double.
  /// </summary>
  public delegate void NewDecayMeasurementDelegate(double decay);

}
