/*
 * Fixed text for a log level. Enum.ToString would pick any one of a level's aliases.
 */
namespace DRATELIO.Common.Logging.Extensions
{
  using Enums;

  public static class LogLevelExtensions
  {
    private static readonly string[] m_names = { "TRACE", "DEBUG", "INFO", "WARN", "ERROR", "FATAL" };

    public static string ToLogString(this LogLevel level)
      => (int)level >= 0 && (int)level < m_names.Length ? m_names[(int)level] : level.ToString();
  }
}
