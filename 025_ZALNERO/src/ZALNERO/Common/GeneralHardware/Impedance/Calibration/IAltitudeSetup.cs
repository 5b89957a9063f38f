/*
 * Calibration and usage altitudes as ints in a selectable unit, with meters as the default.
 */
namespace ZALNERO.Common.GeneralHardware.Impedance.Calibration
{
  public enum AltitudeUnit
  {
    Meters = 0,
    Feet = 1,
  }

  public interface IAltitudeSetup
  {
    #region Properties

    AltitudeUnit AltitudeUnit { get; set; }

    int CalibrationAltitude { get; set; }

    int UsageAltitude { get; set; }

    #endregion Properties
  }
}
