/*
 * Measures from StartFrequency to StopFrequency at a fixed Pressure, with SweepType choosing
 * between LinearResolution and OctaveResolution steps. NewMeasurement streams frequency, impedance
 * and phase, and SweptProbeToneResult gives one crossover frequency.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{

  public interface ISweptProbeToneMeasurement :  IMeasurement
  {
    #region Properties
    double Pressure { get; set; }

    int StartFrequency { get; set; }

    int StopFrequency { get; set; }

    int MeasuringTime { get; set; }

    SweepType SweepType { get; set; }

    int LinearResolution { get; set; }

    int OctaveResolution { get; set; }

    #endregion Properties

  
    #region Events

    event NewSweptProbeToneMeasurementDelegate NewMeasurement; 
    event SweptProbeToneResultDelegate SweptProbeToneResult;

    #endregion Events


  }

  /// <summary>
  /// Delegate function type for the measurement result event
  /// </summary>
  public delegate void NewSweptProbeToneMeasurementDelegate(int frequency, double impedance, double phase);

  /// <summary>
  /// Delegate function type for the calculated Results event
  /// </summary>
  public delegate void SweptProbeToneResultDelegate(int crossOverFrequency);

}
