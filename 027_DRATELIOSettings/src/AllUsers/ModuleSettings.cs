/*
 * Root object of the all-users settings file, written as a Settings element with one object per
 * category. Migrate only forwards to GeneralSettings, and logger settings are not saved.
 */
namespace DRATELIO.Settings.AllUsers
{
  using System.Xml.Serialization;
  using Categories;
  using SybeNo.Interface;

  [XmlRoot( ElementName = "Settings" )]
  public class ModuleSettings : IMigratable
  {
    public void Migrate()
    {
      GeneralSettings.Migrate();
      // nothing to migrate within the rest for now
    }

    public GeneralSettings GeneralSettings { get; set; } = new GeneralSettings();

    public ReportSettings ReportSettings { get; set; } = new ReportSettings();

    public ExportSettings ExportSettings { get; set; } = new ExportSettings();

    public IntegrationSettings IntegrationSettings { get; set; } = new IntegrationSettings();

    [XmlIgnore]
    [System.Obsolete]
    public LoggerSettings LoggerSettings { get; set; } = new LoggerSettings();
  }
}
