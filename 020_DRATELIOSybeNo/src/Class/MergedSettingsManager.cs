/*
 * Builds a dual settings manager from two single-type managers, one for each application name.
 * Both share the same logger and error mode, and both are created with true as their second
 * argument.
 */
namespace DRATELIO.SybeNo.Class
{
  using Common.Logging.Interface;
  using Interface;

  public class MergedSettingsManager<T, U> : DualSettingsManager<T, U>
    where T : IMigratable, new()
    where U : IMigratable, new()
  {
    public MergedSettingsManager(string tApplicationName, string uApplicationName, Common.Logging.Interface.ILogger logger = null,
      bool throwsOnError = false)
    {
      Logger = logger;
      ThrowsOnError = throwsOnError;
      m_settingsManagerT = new SingleSettingsManager<T>(tApplicationName, true, logger, throwsOnError);
      m_settingsManagerU = new SingleSettingsManager<U>(uApplicationName, true, logger, throwsOnError);
    }
  }
}
