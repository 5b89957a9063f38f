using System;
using System.Globalization;

namespace DRATELIO.SybeNo.Interface
{
    /// <summary>
    /// Utility translator providing methods to return string defined for a string key in a specified language.
    /// </summary>
    /// <typeparam name="T">Type of the key or identifier. Usually type is an enum.</typeparam>
    public interface ITranslator<T> where T : Enum
    {
        CultureInfo CurrentCultureInfo { get; }

        /// <summary>
        /// Returns a string in default language pack matching with the specified string key.
        /// </summary>
        /// <param name="id">Identifier or keyword of the string to be returned.</param>
        /// <param name="defaultLanguage">If to retrieve string from default language pack.</param>
        /// <returns>A string in default language pack matching with the specified string key.</returns>
        string GetString(T id, bool defaultLanguage = false);
    }
}
