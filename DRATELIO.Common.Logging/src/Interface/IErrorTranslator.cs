/*
 * Maps enum error codes to messages, exposing the culture they follow.
 */
using System;
using System.Globalization;

namespace DRATELIO.Common.Logging.Interface
{
    public interface IErrorTranslator<T> where T : Enum
    {
        CultureInfo CurrentCultureInfo { get; }

        string GetErrorCodeMessage(T errorCode);
    }
}
