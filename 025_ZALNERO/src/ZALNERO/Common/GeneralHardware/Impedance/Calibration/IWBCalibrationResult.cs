/*
 * Holds one wideband calibration result: Incident and Reflectance samples as shorts, each with its
 * own float scale, plus the Z_Corr_Real and Z_Corr_Imag sequences, the error curves as Point2D
 * sets, and MaxError.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  /// <summary>
  /// Result of a wideband calibration measurement
  /// </summary>
  public interface IWBCalibrationResult
  {
    short[] Incident { get; }
    float IncidentScale { get; }

    short[] Reflectance { get; }
    float ReflectanceScale { get; }

    IEnumerable<double> Z_Corr_Real { get; }
    IEnumerable<double> Z_Corr_Imag { get; }

    IEnumerable<IEnumerable<Point2D>> Errors { get; }

    float MaxError { get; }

    string ToString(string prefix);
  }
}
