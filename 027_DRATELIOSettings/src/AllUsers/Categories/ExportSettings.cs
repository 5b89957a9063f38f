/*
 * Holds the saved options for exporting sessions as PDF or XML files: whether each format is on,
 * the PDF page size, the XML format, the target folder and the parts that make up a file name.
 * Both exports start disabled, and the folder defaults to an export path under the common
 * application data folder.
 */
using System;

namespace DRATELIO.Settings.AllUsers.Categories
{
  using System.IO;
  using System.Printing;
  using DRATELIO.SybeNo.Class;
  using DRATELIO.Settings.Enums;

  public class ExportSettings
  {
    public ExportSettings()
    {
    }


    /// <summary>
    /// Builds a copy by passing the source and this new instance to
    /// GenericExtensions.CopyPropertiesTo.
    /// </summary>
    public ExportSettings(ExportSettings exportSettings)
    {
      GenericExtensions.CopyPropertiesTo( exportSettings, this );
    }

    public bool EnablePdfExport { get; set; } = false;

    public PageMediaSizeName PdfPageSize { get; set; } = PageMediaSizeName.ISOA4;

    public bool EnableXmlExport { get; set; } = false;

    public XmlFormat XmlFormat { get; set; } = XmlFormat.Dratelio;

    public string ExportDirectory { get; set; } = Path.Combine( Environment.GetFolderPath( Environment.SpecialFolder.CommonApplicationData ), DirectoryNames.Dratelio, DirectoryNames.Export );

    /// <summary>
    /// Defaults to ID followed by SessionDate, with ExportFileNamePartDelimiter holding the
    /// separator.
    /// </summary>
    public FileNamePartEnum[] ExportFileNameParts { get; set; } = {
                                                                    FileNamePartEnum.ID,
                                                                    FileNamePartEnum.SessionDate
                                                                  };

    public string ExportFileNamePartDelimiter { get; set; } = "_";
  }
}
