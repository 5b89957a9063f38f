/*
 * Base of the loggers: the ILogger calls wrap their arguments in a LogEventArgs of the matching
 * level and hand it to LogInternal, which the derived logger implements.
 */
namespace DRATELIO.Common.Logging
{
  using System;
  using System.Runtime.CompilerServices;
  using Enums;
  using Interface;

  public abstract class Logger : ILogger
  {
    public void LogFatalError(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => LogInternal(source,
        new LogEventArgs(LogLevel.Fatal, source, message, exception, memberName, sourceFilePath, sourceLineNumber));

    public void LogError(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => LogInternal(source,
        new LogEventArgs(LogLevel.Error, source, message, exception, memberName, sourceFilePath, sourceLineNumber));

    public void LogWarning(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => LogInternal(source,
        new LogEventArgs(LogLevel.Warning, source, message, exception, memberName, sourceFilePath, sourceLineNumber));

    public void LogInfo(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => LogInternal(source,
        new LogEventArgs(LogLevel.Info, source, message, exception, memberName, sourceFilePath, sourceLineNumber));

    protected abstract void LogInternal(object source, ILogEventArgs args);
  }
}
