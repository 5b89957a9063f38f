/*
 * Records compliance for Duration ms with an optional auto start. EtfPatulousMeasurementStart
 * marks the beginning, and NewMeasurement then streams time with compliance.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance
{
  /// <summary>
  /// General hardware interface for eustatic tube pressure test
  /// </summary>
  public interface IEtfPatulousMeasurement : IMeasurement
  {
    #region Properties


    /// <summary>
    /// Time in ms for the measurement.
    /// </summary>
    int Duration { get; set; }

    /// <summary>
    /// Automatically start a new measurement after the AutoStart event  has been sent.
    /// </summary>
    bool AutoStart { get; set; }

    #endregion

    #region Events

    /// <summary>
    /// Result event
    /// </summary>
    event NewEtfPatulousMeasurementDelegate NewMeasurement;

    /// <summary>
    /// Event where the measurement start
    /// </summary>
    event EtfPatulousMeasurementStartDelegate EtfPatulousMeasurementStart;

    #endregion
  }

  /// <summary>
  /// Time comes as an int in the same unit as Duration, and compliance comes as a double.
  /// </summary>
  public delegate void NewEtfPatulousMeasurementDelegate(int time, double compliance);
  public delegate void EtfPatulousMeasurementStartDelegate();

}
