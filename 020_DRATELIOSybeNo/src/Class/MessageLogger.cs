/*
 * Process-wide logger reached through a singleton created on first use. Each static Log overload
 * wraps its arguments in a log event and hands it to LogInternal on that instance. The compiler
 * attributes fill in the caller's member name, file path and line number, so callers leave those
 * parameters out. Two overloads take a level with a message or an exception, and Error logs a
 * message at Error level. The other two take an ErrorEnum code and pass the static ErrorTranslator
 * along with it.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Runtime.CompilerServices;
  using Common.Logging;
  using Common.Logging.Enums;
  using Common.Logging.Interface;
  using Enums;

  public sealed class MessageLogger : ObservableLogger
  {
    private static MessageLogger m_instance;
    private static readonly object m_instanceLock = new object();
    private MessageLogger() { }

    /// <summary>
    /// Created on first access and reused for every later call.
    /// </summary>
    public static MessageLogger Instance { get { lock (m_instanceLock) return m_instance ?? (m_instance = new MessageLogger()); } }

    public static IErrorTranslator<ErrorEnum> ErrorTranslator { get; set; }

    public static void Log(LogLevel level, object source, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => Instance.LogInternal(source,
        new LogEventArgs(level, source, message, exception, memberName, sourceFilePath, sourceLineNumber));

    public static void Log(LogLevel level, object source, Exception exception, [CallerMemberName] string memberName = "",
      [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
      => Instance.LogInternal(source,
        new LogEventArgs(level, source, (exception as AggregateException)?.InnerException?.Message ?? exception?.Message, exception, memberName, sourceFilePath, sourceLineNumber));

    public static void Error(object source, string message, [CallerMemberName] string memberName = "",
      [CallerFilePath] string sourceFilePath = "", [CallerLineNumber] int sourceLineNumber = 0)
      => Log(LogLevel.Error, source, message, null, memberName, sourceFilePath, sourceLineNumber);

    public static void Log(object source, ErrorEnum error, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => Instance.LogInternal(source,
        new ErrorCodedLogEventArgs<ErrorEnum>(source, error, ErrorTranslator, exception: exception,
          memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber));

    /// <summary>
    /// Same as the overload above, but the caller's text is passed alongside the error code.
    /// </summary>
    public static void Log(object source, ErrorEnum error, string message, Exception exception = null,
      [CallerMemberName] string memberName = "", [CallerFilePath] string sourceFilePath = "",
      [CallerLineNumber] int sourceLineNumber = 0)
      => Instance.LogInternal(source,
        new ErrorCodedLogEventArgs<ErrorEnum>(source, error, ErrorTranslator, message, exception,
          memberName: memberName, sourceFilePath: sourceFilePath, sourceLineNumber: sourceLineNumber));
  }
}
