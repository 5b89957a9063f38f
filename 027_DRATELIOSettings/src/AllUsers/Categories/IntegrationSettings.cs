/*
 * Holds the options for exchanging patient data with an external program. These are the
 * integration type, the import folder and file pattern, and the export folder with base names for
 * the patient, report and session files. Both folders default to a program-specific path under the
 * common application data folder.
 */
using System;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.Settings.AllUsers.Categories
{
  using Enums;
  using System.IO;
  using System.Printing;

  public class IntegrationSettings
  {
    public IntegrationSettings()
    {
    }

    public IntegrationSettings(IntegrationSettings integrationSettings)
    {
      GenericExtensions.CopyPropertiesTo( integrationSettings, this );
    }

    public IntegrationTypeEnum IntegrationType { get; set; } = IntegrationTypeEnum.None;

    public string ImportDirectory { get; set; } = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ), DirectoryNames.Dratelio, SybeNo.Class.ApplicationInfo.PathFriendlyName, DirectoryNames.Import );

    public string ImportFileName { get; set; } = "*";

    public string ExportDirectory { get; set; } = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ), DirectoryNames.Dratelio, SybeNo.Class.ApplicationInfo.PathFriendlyName, DirectoryNames.Export );

    public string ExportFileName { get; set; } = "Patient";

    public bool CreatePdfReport { get; set; } = false;

    public string ReportFileName { get; set; } = "Report";

    public PageMediaSizeName PdfPageSize { get; set; } = PageMediaSizeName.ISOA4;

    public bool CreateXmlData { get; set; } = false;

    public string DataFileName { get; set; } = "Session";

    /// <summary>
    /// PDF report, XML data and patient validation all start disabled.
    /// </summary>
    public bool ValidatePatientInformation { get; set; } = false;
  }
}
