/*
 * Rates a calibration value as too low, in range or too high, together with a limit. Zero names no
 * ErrorRange member.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  #region enums
  public enum ErrorRange
  {
    ToLow = 1,
    InRange = 2,
    ToHigh = 3
  }
  #endregion

  #region delegates

  public delegate void CalibrationValueRangeChangedDelegate(ErrorRange errorRange, double limit);
  #endregion
}
