/*
 * Builds the patient view models for the source file. It opens the connectors through
 * DatabaseConnectorFactory, wraps the target database in a PatientCreator, and exposes the
 * corrupt-patient count reported by the patient source.
 */
using System.Collections.Generic;
using System.Linq;
using DBHandlers.Interfaces;
using DBConverterOAE.ViewModels;
using DRATELIO.DataManagement.Interface;
using DRATELIO.ViewModelsLib.Interface;


namespace DBConverterOAE.Class
{
    class PatientBaseViewModelGenerator
    {
        #region public properties

        /// <summary> Gets the number of the corrupt patients. </summary>
        public int NumberOfCorruptPatients
        {
            get;
            private set;
        }
        #endregion

        /// <summary>
        /// Gets the list of a patient view models.
        /// </summary>
        /// <returns>The list of a patient view models.</returns>
        public IEnumerable<PatientBaseViewModel> Generate(string dbFilePath, IModuleDatabase dbForConvertedPatients, IDialogService dialogService)
        {
            var (patientDb, sessionsDb) = DatabaseConnectorFactory.Create(dbFilePath, dialogService, new PatientCreator(dbForConvertedPatients));

            // Select is lazy, so each enumeration of the result creates fresh view models. A null
            // from GetPatients is returned as null.
            var patients = patientDb.GetPatients()?
                .Select(patient => new PatientBaseViewModel(patient, sessionsDb, dbForConvertedPatients));

            // The count is copied right after GetPatients is called, before the caller enumerates
            // the returned sequence.
            NumberOfCorruptPatients = patientDb.NumberOfCorruptPatients;

            return patients;
        }
    }
}
