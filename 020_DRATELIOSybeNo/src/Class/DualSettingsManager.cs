/*
 * Settings manager over two settings files: T for the current user and U for all users. Get and
 * Save look for the requested type in T first, then in U, either as the settings object itself
 * or as one of its properties.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using Interface;
  using ILogger = Common.Logging.Interface.ILogger;

  public class DualSettingsManager<T, U> : ISettingsManager
    where T : IMigratable, new()
    where U : IMigratable, new()
  {
    protected SingleSettingsManager<T> m_settingsManagerT;
    protected SingleSettingsManager<U> m_settingsManagerU;

    protected DualSettingsManager()
    {
    }

    public DualSettingsManager(ILogger logger = null, bool throwsOnError = false)
    {
      Logger = logger;
      ThrowsOnError = throwsOnError;
      m_settingsManagerT = new SingleSettingsManager<T>(false, logger, throwsOnError);
      m_settingsManagerU = new SingleSettingsManager<U>(true, logger, throwsOnError);
    }

    public ILogger Logger { get; protected set; }

    public bool ThrowsOnError { get; protected set; }

    public V Get<V>() where V : class, new()
    {
      var v = m_settingsManagerT.TryGet<V>() ?? m_settingsManagerU.TryGet<V>();
      if (v != null)
      {
        return v;
      }

      Logger?.LogFatalError(GetType(), $"Failed to find settings type {typeof(V)}. Using defaults instead.");
      if (ThrowsOnError)
      {
        throw new TypeAccessException($"Cannot access unknown settings type {typeof(V)}.");
      }

      return new V();
    }

    public void Save<V>() where V : class, new()
    {
      if (m_settingsManagerT.TryGet<V>() != null)
      {
        m_settingsManagerT.Save();
      }
      else if (m_settingsManagerU.TryGet<V>() != null)
      {
        m_settingsManagerU.Save();
      }
      else
      {
        Logger?.LogFatalError(GetType(), $"Failed to save unknown settings type {typeof(V)}.");
        if (ThrowsOnError)
        {
          throw new TypeAccessException($"Cannot save unknown settings type {typeof(V)}.");
        }
      }
    }
  }
}
