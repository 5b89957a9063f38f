/*
 * Obsolete logging threshold levels; LoggerSettings defaults to Normal.
 */
namespace DRATELIO.Settings.Enums
{
  [System.Obsolete]
  public enum ThresholdLevelEnum
  {
    Heavy,

    Medium,

    Normal
  }
}
