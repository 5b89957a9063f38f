/*
 * Drives a pressure test over time. It starts at StartPressure, runs for up to Duration ms, and is
 * controlled by Pause, Resume and Halt. NewMeasurement streams time with pressure.
 * EustaticTubeOpen and EustaticTubeClosed report the same time and pressure pair at those moments,
 * and InitalEndingPumpEvent carries an int and a double.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance
{

  /// <summary>
  /// General hardware interface for perforated eustatic tube pressure test
  /// </summary>
  public interface IEtfPerforatedMeasurement : IMeasurement
  {
    #region Properties

    /// <summary>
    /// Start pressure in daPa for the test
    /// </summary>
    double StartPressure { get; set; }

    /// <summary>
    /// Time in ms for the measurement, maximum 6000ms(6 sec.).
    /// </summary>
    int Duration { get; set; }

    bool AutoStart { get; set; }

    bool ForcedStart { get; set; }

    /// <summary>
    /// Send pressure with time scale when pump is active or when is inactive.
    /// </summary>
    bool TimeScaleWithPumping { get; set; }

    /// <summary>
    /// Speed for going out of the pressure when using TimeScaleWithPumping  
    /// </summary>
    int InitialEndingPumpSpeed { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Pauses the ongoing measurement
    /// </summary>
    void Pause();

    /// <summary>
    /// Resumes the present measurements using the present settings
    /// </summary>
    void Resume();

    /// <summary>
    /// Stops the measurement
    /// </summary>
    void Halt();

    #endregion

    #region Events

    /// <summary>
    /// Result event
    /// </summary>
    event NewEtfPerforatedMeasurementDelegate NewMeasurement;

    event EustaticTubeOpenDelegate EustaticTubeOpen;

    event EustaticTubeClosedDelegate EustaticTubeClosed;

    event Action<int, double> InitalEndingPumpEvent;

    #endregion
  }

  /// <summary>
  /// The three delegates share one signature, time as int and pressure as double, but they are
  /// separate types. Each event therefore needs its own delegate instance, while a single method
  /// can handle all three.
  /// </summary>
  public delegate void NewEtfPerforatedMeasurementDelegate(int time, double pressure);
  public delegate void EustaticTubeOpenDelegate(int time, double pressure);
  public delegate void EustaticTubeClosedDelegate(int time, double pressure);

}
