/*
 * Contract for reading and writing a window's last state, size and location.
 */
namespace DRATELIO.Settings.Interface
{
  public interface IWindowsSettings
  {
    System.Windows.WindowState LastWindowState { get; set; }

    System.Windows.Size LastWindowSize { get; set; }

    System.Windows.Point LastWindowLocation { get; set; }
  }
}
