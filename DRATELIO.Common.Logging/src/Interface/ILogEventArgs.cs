/*
 * One log entry as handed to the logger's subscribers and writers.
 */
namespace DRATELIO.Common.Logging.Interface
{
  using System;
  using Enums;

  public interface ILogEventArgs
  {
    LogLevel Level { get; }
    object Source { get; }
    Type SourceType { get; }
    string Message { get; }
    Exception Exception { get; }
    DateTimeOffset Timestamp { get; }
    string MemberName { get; }
    string SourceFilePath { get; }
    int SourceLineNumber { get; }
  }
}
