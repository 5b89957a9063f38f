/*
 * Runs a timed recording. ESTRMeasurementStart marks its beginning, NewMeasurement streams time,
 * compliance and pressure, and ESRTMeasurementStop reports a final time, with the probe frequency,
 * start pressure and smoothing set beforehand.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{

  /// <summary>
  /// General hardware interface for eustatic tube pressure test
  /// </summary>
  public interface IESRTMeasurement : IMeasurement
  {
    /// <summary>
    /// Result event
    /// </summary>
    event NewESTRMeasurementDelegate NewMeasurement;

    /// <summary>
    /// Event where the measurement starts
    /// </summary>
    event ESTRMeasurementStartDelegate ESTRMeasurementStart;

    event ESRTMeasurementStopDelegate ESRTMeasurementStop;

    #region Properties

    /// <summary>
    /// Frequency(200,226,600,1000) of the tone to be generated in the ear under test
    /// </summary>
    int ProbeFrequency { get; set; }

    /// <summary>
    /// Set Pressure before Measuring
    /// </summary>
    int StartPressure { get; set; }


    /// <summary>
    /// Smoothing Index 2^x
    /// </summary>
    int SmoothinIndex { get; set; }

    #endregion
  }


  /// <summary>
  /// All three values are int, unlike the double values of the other measurement delegates, so no
  /// fractional compliance or pressure can pass through it.
  /// </summary>
  public delegate void NewESTRMeasurementDelegate(int time, int compliance, int pressure);
  public delegate void ESRTMeasurementStopDelegate(int time);
  public delegate void ESTRMeasurementStartDelegate();

}
