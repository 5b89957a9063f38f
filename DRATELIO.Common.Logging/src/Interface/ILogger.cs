/*
 * Contract for writing messages at four severity levels, each tagged with a source type. The
 * compiler fills in the caller's member name, file path and line number.
 */
namespace DRATELIO.Common.Logging.Interface
{
  using System;
  using System.Runtime.CompilerServices;

  public interface ILogger
  {
    void LogFatalError(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0);

    void LogError(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0);

    void LogWarning(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0);

    void LogInfo(Type source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0);
  }
}
