/*
 * Severity of a log entry, in rising order, so a writer can drop every entry below its level.
 * The upper-case and long/short spellings that callers use are aliases of the same levels.
 */
namespace DRATELIO.Common.Logging.Enums
{
  public enum LogLevel
  {
    Trace,
    Debug,
    Info,
    Warning,
    Error,
    Fatal,

    Information = Info,
    Warn = Warning,
    WARNING = Warning,
    ERROR = Error
  }
}
