/*
 * Calibrates volume against a chosen cavity at one frequency and reports an uncalibrated float and
 * a CalibrationResult. IVolumeTest streams volume, DTFT and probe status, and reports phase
 * separately.
 */
using System;
using ZALNERO.Common.GeneralHardware.Impedance;


namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// Each value is 1000 times the millilitre figure in the member name, for example Vol0_5mL is
  /// 500.
  /// </summary>
  public enum CavitySize
  {
    Vol0_2mL = 200,
    Vol0_5mL = 500,
    Vol2_0mL = 2000,
    Vol5_0mL = 5000
  }

  public delegate void VolumeCalibrationResultDelegate(float uncalibratedValue);
  public delegate void VolumeDataDelegate(double volume, double DTFT, ZALNERO.Common.GeneralHardware.Auxiliary.ProbeStatus probeStatus);

  public interface IVolumeCalibration : IMeasurement
  {
    #region Properties

    /// <summary>
    /// Currently set to 678
    /// </summary>
    int Frequency { get; set; }

    CavitySize CavitySize { get; set; }

    #endregion Properties

    #region Event

    event VolumeCalibrationResultDelegate VolumeCalibrationResult;
    event Action<CalibrationResult> CalibrationComplete;

    #endregion Event
  }


  public interface IVolumeTest : IMeasurement
  {
    #region Properties

    int Frequency { get; set; }

    #endregion Properties

    #region Event

    event VolumeDataDelegate EarVolumeMeasurement;

    event Action<double> PhaseMeasurement;
    #endregion Event
  }

  /// <summary>
  /// Complete is 0, so an unset result reads as Complete.
  /// </summary>
  public enum CalibrationResult : short
  {
    Complete = 0,
    Error = 1,
    Incomplete = 2
  }
}
