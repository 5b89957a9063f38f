/*
 * Volume calibration that pauses with a double and resumes through Continue, plus a single-cavity
 * variant that reports a double with its result.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public interface IVolumeCalibration2 : IMeasurement
  {
    void Continue();

    event Action<double, int, double> VolumeCalibrationResult;
    event Action<CalibrationResult> CalibrationComplete;
    event Action<double> CalibrationPaused;
  }

  public interface IVolumeCalibrationSingleCavity : IMeasurement
  {
    event Action<double, CalibrationResult> CalibrationComplete;
  }

}
