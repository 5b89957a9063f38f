/*
 * Callback type that carries one measured reference level as a double.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem.Calibration
{
  public delegate void MeasuredReferenceLevelDelegate(double level);
}
