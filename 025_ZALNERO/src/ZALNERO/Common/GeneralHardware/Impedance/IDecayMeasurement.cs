/*
 * Configures a reflex decay test. The stimulus is present for Duration ms and removed for OffTime
 * ms, at either the fixed Level or a level found by the automatic search that StartSearchLevel,
 * MaxSearchLevel and SearchWarningLevel bound. The decay figure arrives as one double through
 * NewMeasurement. NewReflexMeasurement streams time, impedance, stimulus level and pressure using
 * the reflex contract's delegate, and ReflexStart reuses that contract's start delegate.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// Unlike the latency contract it has no MeasurementCount or MeasurementPause. Its
  /// CompliancePhaseMeasured takes four doubles, whereas the reflex contract's version starts with
  /// an int, so the same handler method does not fit both.
  /// </summary>
  public interface IDecayMeasurement : IMeasurement 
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
    /// Ipsi , Contra - selection of the Output transducer
    /// </summary>
    OutputType OutputType { get; set; }

    bool ForcedStart { get; set; }

    /// <summary>
    /// Algorithem will automatically find right level for this needed for Reflex in notch is false
    /// </summary>
    bool AutomaticLevelSearch { get; set; }

    /// <summary>
    /// If automatic level search was executed detalt first value.
    /// </summary>
    double StartSearchLevel { get; set; }

    /// <summary>
    /// Maximum level in dB SPL of the stimulisus
    /// </summary>
    double MaxSearchLevel { get; set; }

    /// <summary>
    /// Value of level in dB SPL of the stimulisus under wich the level will be automatically decreased
    /// </summary>
    double SearchWarningLevel { get; set; }

    /// <summary>
    /// Used if AutomaticLevelSearch = false, use it for existing protocol runing devices doesn't supporting it
    /// </summary>
    double Level { get; set; }

    /// <summary>
    /// AutoStart and ForcedStart are independent bools and can both be true at once. The interface
    /// sets no rule for which of them takes effect.
    /// </summary>
    bool AutoStart { get; set; }

    /// <summary>
    /// Time in ms for the stimulus to be present
    /// </summary>
    int Duration { get; set; }

    /// <summary>
    /// Time in ms for the stimulus to be removed after duration time
    /// </summary>
    int OffTime { get; set; }

    /// <summary>
    /// Display options for mutireflex measurement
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
    /// Specific to paris connectors. Not used.
    /// </summary>
    bool DriftCompensation { get; set; }

    #endregion Properties

  

    #region Events

    /// <summary>
    /// New reflex measurement is ready event
    /// </summary>
    event NewReflexMeasurementDelegate NewReflexMeasurement;

    /// <summary>
    /// New measurement is ready event
    /// </summary>
    event NewDecayMeasurementDelegate NewMeasurement;

    /// <summary>
    /// Reflex Start event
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

    #endregion Events
  }
}
