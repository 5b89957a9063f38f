/*
 * Maps enum error codes to messages, exposing the culture they follow.
 */
using System.Globalization;

namespace DRATELIO.SybeNo.Interface
{
    public interface IErrorTranslator<T> where T:System.Enum  {
        CultureInfo CurrentCultureInfo { get;  }

        string GetErrorCodeMessage(T errorCode);
    }
}
