/*
 * Runs a wideband calibration that can pause and report through CalibrationPaused, then resume
 * through Continue, with Reset also available. Temperature and Altitude are inputs that sit beside
 * read-only Min and Max bounds. IsSuccess judges InfantResult and AdultResult against
 * MaxAcceptableError.
 */
using System;
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// Interface for calibration of Wide band measurement.
  /// </summary>
  public interface IWideBandCalibration2 : IMeasurement
  {
    #region Events

    event Action<string> OnUpdateStatus;

    #endregion Events

    #region Methods

    void Continue();
    void Reset();

    #endregion Methods

    #region Properties

    int MinTemperature { get; }
    int MaxTemperature { get; }
    int MinAltitude { get;  }
    /// <summary>
    /// The bounds are ints while Temperature and Altitude are doubles, so a fractional input is
    /// compared against a whole-number limit.
    /// </summary>
    int MaxAltitude { get; }
    double MaxAcceptableError { get; }

    /// <summary>
    /// Degrees celsius
    /// </summary>
    double Temperature { get; set; }

    /// <summary>
    /// Altitude in centimeters
    /// </summary>
    double Altitude { get; set; }

    /// <summary>
    /// Tube being used, 0 is short and 1 is longer than 2 meters
    /// </summary>
    int Tube { get; }

    /// <summary>
    ///  Result from infant measurements
    /// </summary>
    IWBCalibrationResult InfantResult { get; }

    /// <summary>
    ///  Result from adult measurements
    /// </summary>
    IWBCalibrationResult AdultResult { get; }

    /// <summary>
    /// returns true if measurement done and error less than MaxAcceptableError for both infant and adult
    /// </summary>
    bool IsSuccess { get; }

    #endregion

    /// <summary>
    /// Called when calibration was paused (in case of parameters was not provided from previous measurements)
    /// </summary>
    event Action CalibrationPaused;
  }
}
