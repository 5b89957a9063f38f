/*
 * Adds a default name, an extension, a filter and a save-or-open choice to the inherited directory
 * dialog settings.
 */
namespace DRATELIO.SybeNo.Class
{
  public class FileDialogSettings : DirectoryDialogSettings
  {
    public string DefaultFileName { get; set; }
    public string DefaultExtension { get; set; }
    public string Filter { get; set; }
    public bool UseSaveFileDialog { get; set; }
  }
}
