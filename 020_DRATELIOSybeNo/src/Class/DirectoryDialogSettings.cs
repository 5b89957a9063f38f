/*
 * Title and start folder of a folder dialog; FallbackDirectory is used when InitialDirectory does
 * not exist.
 */
namespace DRATELIO.SybeNo.Class
{
  public class DirectoryDialogSettings
  {
    public string Title { get; set; }
    public string InitialDirectory { get; set; }
    public string FallbackDirectory { get; set; }
  }
}
