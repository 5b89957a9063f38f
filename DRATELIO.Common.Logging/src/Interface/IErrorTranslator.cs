/*
 * Maps enum error codes to messages, exposing the culture they follow.
 */
namespace DRATELIO.Common.Logging.Interface
{
  using System;
  using System.Globalization;

  public interface IErrorTranslator<T> where T : Enum
  {
    CultureInfo CurrentCultureInfo { get; }

    string GetErrorCodeMessage(T errorCode);
  }
}
