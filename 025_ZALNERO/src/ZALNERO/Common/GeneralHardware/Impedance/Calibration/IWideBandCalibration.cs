/*
 * Controls a wideband calibration. Tube pressures, diameter and tube length are written through
 * set-only properties, NewMeasurement reports status as text, PerformReflWinCalculation runs a
 * calculation, and CurveData returns one array per CurveType. CalibrationDone, FinalChi and
 * FinalErrorRMS expose completion and the final errors.
 */
using System;
using ZALNERO.Common.GeneralHardware.Impedance;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public enum CurveType
  {
    /// <summary>
    /// The measured reflectance during wideband calibration
    /// </summary>
    MeasuredClick,

    /// <summary>
    /// The incident pressure produced by the reflectance reference during wideband calibration
    /// </summary>
    SourceReflectance,

    /// <summary>
    /// The incident pressure produced by the impedance reference during wideband calibration
    /// </summary>
    SourceImpedance
  }

  /// <summary>
  /// Interface for calibration of Wide band measurement.
  /// </summary>
  public interface IWideBandCalibration :  IMeasurement
  {
    #region Events

    event Action<string> NewMeasurement;
    
    #endregion Events

    #region Methods

    void PerformReflWinCalculation();

    /// <summary>
    /// Returns a double array for the chosen curve. The interface sets no length for it.
    /// </summary>
    double[] CurveData(CurveType curveType);

    #endregion Methods

    #region Properties

    /// <summary>
    /// Set-only, so this configuration cannot be read back through the interface.
    /// </summary>
    int PressureLongTube { set; }
    int PressureShortTube { set; }

    bool LargeDiameter { set; }

    bool LongTube { set; }

    /// <summary>
    /// returns true if sessionnumber was set to 1000 (one thousand)
    /// </summary>
    /// <remarks>
    /// setting session number to a value not = 1000 will result in an exception
    /// from the tympanometer and wideband will regard this property as false
    /// </remarks>
    bool CalculatedCalibration { get; }
    bool CalibrationDone { get; }

    /// <summary>
    /// Error returned when calculating search for Chi
    /// </summary>
    double FinalChi { get; }

    /// <summary>
    /// Error returned when calculating search for RMS
    /// </summary>
    double FinalErrorRMS { get; }

    #endregion

  }
}
