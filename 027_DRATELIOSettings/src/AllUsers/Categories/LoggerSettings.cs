/*
 * Obsolete logging setting holding only a threshold level that defaults to Normal; ModuleSettings
 * keeps it out of XML.
 */
namespace DRATELIO.Settings.AllUsers.Categories
{
  using DRATELIO.SybeNo.Class;
  using DRATELIO.Settings.Enums;

  public class LoggerSettings
  {
    public LoggerSettings()
    {
    }

    public LoggerSettings(LoggerSettings loggerSettings)
    {
      GenericExtensions.CopyPropertiesTo( loggerSettings, this );
    }

    public ThresholdLevelEnum ThresholdLevel { get; set; } = ThresholdLevelEnum.Normal;
  }
}
