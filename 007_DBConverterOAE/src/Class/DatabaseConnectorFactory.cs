/*
 * Chooses and opens the source connectors for a selected database file. GetTypeDbSource decides
 * from the file system alone: a missing file is Unknown, a patient.dbf beside the file means a
 * Dratelio database, and anything else is treated as Etymotic. Create then builds the patient and
 * measurement sources. An Etymotic candidate is probed by reading its patients, and a
 * missing-table error switches to an EroscanDb on the same path. GetTestDataName is handed to the
 * connectors as the way to name test data in the user's language.
 */
using DBHandlers.Interfaces;
using EroscanDatabase;
using EtymoticDatabase;
using System;
using System.Data.OleDb;
using System.IO;
using System.Linq;
using DBConverterOAE.Enums;
using DBConverterOAE.Settings;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.LoggingLib;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings.AllUsers.Categories;
using static DRATELIO.LoggingLib.MessageLogger;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DBConverterOAE.ViewModels;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using DBConverterOAE.Interfaces;
using DratelioDatabase;

namespace DBConverterOAE.Class
{
    /// <summary>
    /// The factory for creating database connectors.
    /// </summary>
    internal class DatabaseConnectorFactory
    {
        #region logic functions

        private static string GetTestDataName(ITestData testData)
        {
            // The name is produced in the language chosen in GeneralSettings. The reader is then
            // set back to English, so later lookups get English text.
            LanguageReader.Instance?.SetLanguage(SettingsManager.Get<GeneralSettings>().Language);
            var value = TestDataFactory.GetFromBytes(testData.ToBytes()).GetName();
            LanguageReader.Instance?.SetLanguage(LanguageEnum.English);
            return value;
        }

        /// <summary>
        /// Check if it is a properly Etymotics db.
        /// For older versions, this checks for a real catastrophe,
        /// something like that there is no properly DB in the directory.
        /// For newer versions , just in case if the backup etymotic db was open with the EtymoticDatabase-dll before,
        /// there is a database that has some properly tables but doesn't contain all expected tables
        /// (such as measuring unit with CciifHeaderExtension) and look like a properly Etymotic db but is not.
        /// Return false if it is not a Etymotic db.
        /// </summary>
        /// <remarks>
        /// For *.bak from Etymotic.dll Version &lt;= 2.2.7 / Etymotic.e.dll Version &lt;= 1.4.5
        /// Causes a catastrophe by accessing:    "OutputBuffer = (EroScanViewModelLibNew.Data.OaeTestDataRaw)itestData.ExtendedData.OaeOutputBuffer;" in "ReadOaeTestDataRaw" in "Etymotic.cs"
        /// Which causes an Exception with message: Issuefilter
        /// For *.bak from Etymotic.dll Version  > 2.2.7 / Etymotic.e.dll Version  > 1.4.5
        /// Causes a catastrophe by accessing:    "OutputBuffer = (EroScanViewModelLibNew.Data.OaeTestDataRaw)itestData.ExtendedData.OaeOutputBuffer;" in "ReadOaeTestDataRaw" in "Etymotic.cs"
        /// Which causes an Exception with message: does not contain a definition for "startDateTime"
        /// </remarks>
        /// <param name="db">The database to check.</param>
        /// <returns><see langword="true"/> if it is an Etymotic db, <see langword="false"/> otherwise.</returns>
        private static bool IsEtymoticsDb(EtymoticDb db)
        {
            // ToList forces every patient to be read now, so a missing table fails inside this try
            // block instead of later during conversion.
            try
            {
                // First try to load the file as an etymotic database, we need to know if it is one or not.
                db.GetPatients().ToList();
            }
            catch (OleDbException exception)
            {
                // The uint constant is cast to int so it can be compared with the signed
                // ErrorCode. Only this missing-table code means the file is not Etymotic; any
                // other OleDb error is rethrown to the caller.
                if ((int)Constants.AccessErrorNotExistTable == exception.ErrorCode)
                {
                    // This is not a properly etymotic db file - required table is not exist in db.
                    return false;
                }

                throw;
            }

            return true;
        }

        /// <summary>
        /// Creates a database connector and initiates the connection to the database.
        /// </summary>
        /// <returns> The patient database and the measuring database corresponding to the selected file. </returns>
        public static (IPatientDb PatientDb, IMeasurementDb MeasurementDb) Create(string dbFilePath, IDialogService dialogService, IPatientCreator patientCreator)
        {
            // The DB10 resource text is given to every connector and is also the message thrown
            // when the file type is Unknown.
            var errorMessage = Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString());
            TypeDbSource typeDbSource = GetTypeDbSource(dbFilePath);

            if (typeDbSource == TypeDbSource.EtymoticDb)
            {
                var result = new EtymoticDb(
                    dbFilePath,
                    dialogService,
                    errorMessage,
                    GetTestDataName,
                    patientCreator,
                    SettingsManager.Get<ConversionSettings>().GraphType);

                // When the probe hits the missing-table code, the EtymoticDb object is dropped and
                // an EroscanDb is opened on the same file. In both cases a single object serves as
                // both the patient source and the measurement source.
                if (IsEtymoticsDb(result))
                {

                    return (result, result);
                }
                else
                {
                    var eroscanResult = new EroscanDb(
                        dbFilePath,
                        errorMessage,
                        GetTestDataName,
                        patientCreator,
                        SettingsManager.Get<ConversionSettings>().GraphType);

                    return (eroscanResult, eroscanResult);
                }
            }

            // For a Dratelio database, patients come from DratelioDb, which receives the
            // insurance-number source setting, and measurements come from an EroscanMeasurementDb
            // opened on the same file path.
            if (typeDbSource == TypeDbSource.DratelioDb)
            {
                return (
                    new DratelioDatabase.DratelioDb(
                        dbFilePath,
                        SettingsManager.Get<ConversionSettings>().IsInsuranceNumberSource,
                        errorMessage,
                        patientCreator),
                    new EroscanMeasurementDb(
                        dbFilePath,
                        errorMessage,
                        GetTestDataName,
                        SettingsManager.Get<ConversionSettings>().GraphType)
                    );
            }

            // Reached only for Unknown, that is, when the file does not exist.
            throw new ArgumentOutOfRangeException(nameof(dbFilePath), dbFilePath, errorMessage);
        }

        /// <summary>
        /// Returns the database type of the given source database.
        /// This is not a general method, it is only for checking whether it is a Dratelio db or older eroscan/etymoticdb db file.
        /// If there are failure we expect an Etymotic Db file.
        /// </summary>
        /// <param name="dbFilePath"> The path of the source database. </param>
        /// <returns> The database type of the selected file. </returns>
        internal static TypeDbSource GetTypeDbSource(string dbFilePath)
        {
            // Example: for a file C:\Data\x.mdb, the result is DratelioDb if C:\Data\patient.dbf
            // exists and EtymoticDb otherwise. If the directory lookup fails, dirPath is empty and
            // the check looks for patient.dbf in the working directory instead.
            if (File.Exists(dbFilePath))
            {
                var dirPath = dbFilePath.TryPathMethod(Path.GetDirectoryName);
                return File.Exists(Path.Combine(dirPath, "patient.dbf"))
                    ? TypeDbSource.DratelioDb
                    : TypeDbSource.EtymoticDb;
            }

            return TypeDbSource.Unknown;
        }

        #endregion
    }
}
