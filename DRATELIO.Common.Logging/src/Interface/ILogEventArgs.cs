/*
 * One log entry as handed to the logger's subscribers and writers.
 */
using System;
using DRATELIO.Common.Logging.Enums;

namespace DRATELIO.Common.Logging.Interface
{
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
