/*
 * Builds, locates, deletes and checks the XML registration file that announces this application
 * and its measurement modules. WriteRegistrationFile turns each supported module into a module
 * entry with a short name and then saves the result through the Save extension. All file
 * operations derive the location from GetRegistrationFilePath, so writing, deleting and existence
 * checks agree on one path per application GUID.
 */
namespace DRATELIO.Database.Adapter.AdiAdapter.Class
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using DataManagement.Enums;
    using DRATELIO.Common.Logging.Interface;
    using DRATELIO.SybeNo.Class;
    using OtoAccess.Echo.Private.Registration;

    public class ModuleRegistrationWriter
    {
        /// <summary>
        /// The OAE category and its two subtypes share one module name. None and Report are
        /// rejected with NotSupportedException, and any other unlisted value gets
        /// ArgumentOutOfRangeException.
        /// </summary>
        private static string GetModuleName(MeasurementCategory measurementCategory)
        {
            switch (measurementCategory)
            {
                case MeasurementCategory.Impedance:
                    return "IMP";
                case MeasurementCategory.Audio: 
                    return "AUD";
                case MeasurementCategory.OAE: 
                case MeasurementCategory.DPOAE: 
                case MeasurementCategory.TOAE: 
                    return "OAE";
                case MeasurementCategory.Multiple:
                    return "DRATELIO";
                case MeasurementCategory.None: 
                case MeasurementCategory.Report: 
                    throw new NotSupportedException($"Measurement category '{measurementCategory}' is not supported.");
                default: 
                    throw new ArgumentOutOfRangeException(nameof(measurementCategory), measurementCategory, null);
            }
        }

        /// <summary>
        /// Guid.Parse throws FormatException for a malformed string before anything is written.
        /// ToArray builds the modules eagerly, so a category that GetModuleName rejects also throws
        /// here, before any file is written. The empty ExecutablePath is replaced inside Save.
        /// </summary>
        public static void WriteRegistrationFile(string applicationGuid, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules, ILogger logger)
        {
            var applicationRegistration = new ApplicationRegistration
            {
                Guid = Guid.Parse(applicationGuid),
                ApplicationName = "Sessions",
                Manufacturer = "DRATELIO Diagnostics GmbH",
                Modules = supportedModules
                    .Select(s => new ModuleRegistration { Guid = s.Key, ModuleName = GetModuleName(s.Value)})
                    .ToArray(),
                PngImage = Properties.Resource.ModuleIcon.GetBytes(),
                ExecutablePath = string.Empty,
                Argument = "-echo"
            };

            applicationRegistration.Save(GetRegistrationFilePath(applicationGuid), logger);
        }

        public static void DeleteRegistrationFile(string applicationGuid, ILogger logger)
        {
            try
            {
                // File.Delete does not throw when the file is already absent; other errors are
                // logged and swallowed rather than passed to the caller.
                File.Delete(GetRegistrationFilePath(applicationGuid));
            }
            catch (Exception error)
            {
                logger?.LogError(typeof(ModuleRegistrationWriter), "ADI registration file can't be deleted", error);
            }
        }

        public static string GetRegistrationFilePath(string applicationGuid)
        {
            // Uses the ProgramData environment variable, or the common application data folder
            // when it is unset, then three fixed subfolders. The file name is the GUID string
            // upper-cased plus the XML extension constant, so "ab12…" and "AB12…" resolve to the
            // same file.
            return Path.Combine(Environment.GetEnvironmentVariable("ProgramData") ?? Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "OtoAccess", "Echo", "Applications", applicationGuid.ToUpper() + FileExtensions.Xml);
        }

        public static bool RegistrationFileExists(string applicationGuid)
        {
            return File.Exists(GetRegistrationFilePath(applicationGuid));
        }
    }
}
