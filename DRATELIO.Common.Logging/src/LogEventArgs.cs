/*
 * One log entry: level, source, message, exception, the caller's member, file and line, and the
 * time it was created. SourceType is the source itself when it is a Type, else its run-time type.
 */
namespace DRATELIO.Common.Logging
{
  using System;
  using Enums;
  using Interface;

  public class LogEventArgs : EventArgs, ILogEventArgs
  {
    public LogEventArgs(LogLevel level, object source, string message, Exception exception = null,
      string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
    {
      Level = level;
      Source = source;
      Message = message;
      Exception = exception;
      MemberName = memberName;
      SourceFilePath = sourceFilePath;
      SourceLineNumber = sourceLineNumber;
    }

    public LogLevel Level { get; }
    public object Source { get; }
    public Type SourceType => Source as Type ?? Source?.GetType();
    public string Message { get; }
    public Exception Exception { get; }
    public DateTimeOffset Timestamp { get; } = DateTimeOffset.Now;
    public string MemberName { get; }
    public string SourceFilePath { get; }
    public int SourceLineNumber { get; }
  }
}
