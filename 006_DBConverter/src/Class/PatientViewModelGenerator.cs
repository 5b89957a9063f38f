/*
 * Opens the legacy database in a directory and wraps each of its patients in a view model tied to
 * both databases.
 */
namespace DBConverter.Class {

    using System.Linq;
    using System.Collections.Generic;
    using DBConverter.ViewModels;
    using DRATELIO.DataManagement.Interface;
    using DratelioDatabase;
    using DBConverter.Settings;
    using DRATELIO.ViewModelsLib.Class;

    internal class PatientViewModelGenerator {
        // -------------------------- PROPERTIES --------------------------

        public int NumberOfCorruptPatients {
            get; private set;
        }

        // -------------------------- PUBLIC METHODS --------------------------

        public IEnumerable<DRATELIOPatientViewModel> Generate(
                    string dbDirPath,
                    IModuleDatabase dbForConvertedPatients) {
            var dratelioDb = new DratelioDb(
                    dbDirPath,
                    SettingsManager.Get<ConversionSettings>().InsuranceNumberIsSource,
                    new PatientCreator(dbForConvertedPatients));

            var dratelioPatients = dratelioDb.GetPatients();
            // Select is deferred, so view models are built only when the result is enumerated, and
            // each new enumeration builds new ones.
            var patientVMs = dratelioPatients.Select(patient => new DRATELIOPatientViewModel(patient, dratelioDb, dbForConvertedPatients));
            // Taken from the legacy database after GetPatients has been called on it.
            NumberOfCorruptPatients = dratelioDb.NumberOfCorruptPatients;
            return patientVMs;
        }
    }
}
