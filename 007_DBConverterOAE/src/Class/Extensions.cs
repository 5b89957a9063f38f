/*
 * Two small string helpers for the converter: one runs a path function without letting exceptions
 * escape, and the other turns a measurement category into a display name.
 */
using System;
using DRATELIO.DataManagement.Enums;
using DRATELIO.LoggingLib;
using DRATELIO.TranslationLib;
using static DRATELIO.LoggingLib.MessageLogger;

namespace DBConverterOAE.Class
{
    /// <summary>
    /// This class contains extensions methods for data base converting process.
    /// </summary>
    internal static class Extensions
    {
        /// <summary>
        /// Tries to invoke the specified method and catch possible exceptions.
        /// Logs the exception, if any is catched.
        /// </summary>
        /// <param name="argument">The argument to pass to the method.</param>
        /// <param name="pathMethod">The method to invoke.</param>
        /// <returns>The result of the method invocation, if it doesn't throw any exceptions, otherwise empty string.</returns>
        public static string TryPathMethod(this string argument, Func<string, string> pathMethod)
        {
            // Any exception from pathMethod is logged with the localized FS01 text and swallowed,
            // leaving the empty string. A normal result, including null, is returned unchanged;
            // for example, Path.GetDirectoryName of a root path gives null.
            string result = string.Empty;
            try
            {
                result = pathMethod(argument);
            }
            catch (Exception exception)
            {
                Log(
                    LevelEnum.Error,
                    "Extensions",
                    LanguageReader.Instance.GetString(StringIDEnum.Error_FS01),
                    exception,
                    nameof(TryPathMethod),
                    "C:\\agent\\_work\\5\\s\\DBConverterOAE\\Tools\\DBConverterOAE\\DBConverterOAE\\Class\\Extensions.cs",
                    41);
            }

            return result;
        }

        /// <summary>
        /// Gets the name of the specified measurement type.
        /// </summary>
        /// <param name="measurementType">The measurement type to convert.</param>
        /// <returns>The name of the supported measurement type. Returns "Unknown" for not supported types.</returns>
        public static string GetMeasurementTypeName(this MeasurementCategory measurementType)
        {
            // Only Oae maps to "OAE"; every other category is shown as "Unknown".
            return measurementType == MeasurementCategory.Oae
                ? "OAE"
                : "Unknown";
        }
    }
}
