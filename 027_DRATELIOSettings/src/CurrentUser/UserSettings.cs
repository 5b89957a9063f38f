/*
 * Remembers per-user window state, size and location between runs, starting maximised with zero
 * size and location. It fulfils IWindowsSettings and IMigratable, and Migrate currently does
 * nothing.
 */
namespace DRATELIO.Settings.CurrentUser
{
  public class UserSettings : Interface.IWindowsSettings, SybeNo.Interface.IMigratable
  {
    public UserSettings()
    {
    }

    /// <summary>
    /// Builds a copy through GenericExtensions.CopyPropertiesTo.
    /// </summary>
    public UserSettings(UserSettings userSettings)
    {
      SybeNo.Class.GenericExtensions.CopyPropertiesTo(userSettings, this);
    }

    public void Migrate()
    {
      // at present no migration required
    }

    public System.Windows.WindowState LastWindowState { get; set; } = System.Windows.WindowState.Maximized;
    public System.Windows.Size LastWindowSize { get; set; } = new System.Windows.Size( 0, 0 );
    public System.Windows.Point LastWindowLocation { get; set; } = new System.Windows.Point( 0, 0 );
  }
}
