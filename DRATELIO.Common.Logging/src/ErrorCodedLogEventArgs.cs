/*
 * An Error-level log entry that carries an error code. With a message of its own the text is
 * "CODE: message"; without one the translator's text for the code is used ("Error CODE: text"),
 * or "Unknown error CODE." when there is no translator or it has no text for the code.
 */
namespace DRATELIO.Common.Logging
{
  using System;
  using System.Globalization;
  using Enums;
  using Interface;

  public class ErrorCodedLogEventArgs<T> : LogEventArgs where T : Enum
  {
    public ErrorCodedLogEventArgs(object source, T errorCode, IErrorTranslator<T> translator, string message = null,
      Exception exception = null, string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0)
      : base(LogLevel.Error, source, ToText(errorCode, translator, message), exception, memberName, sourceFilePath,
        sourceLineNumber)
    {
      ErrorCode = errorCode;
    }

    public T ErrorCode { get; }

    private static string ToText(T errorCode, IErrorTranslator<T> translator, string message)
    {
      if (!string.IsNullOrWhiteSpace(message))
      {
        return $"{errorCode}: {message}";
      }

      var text = translator?.GetErrorCodeMessage(errorCode);
      return string.IsNullOrEmpty(text)
        ? string.Format(CultureInfo.CurrentCulture, "Unknown error {0}.", errorCode)
        : string.Format(CultureInfo.CurrentCulture, "Error {0}: {1}", errorCode, text);
    }
  }
}
