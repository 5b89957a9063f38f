/*
 * Builds the summary lines shown after an OAE conversion, from the patient view models plus a
 * count of corrupt patients that are not in that list: a patient line, an optional line for
 * modified client IDs, a line for the OAE measurements and a line for unsupported sessions. The
 * numbers are computed from each patient's session statistics whenever the sequence is enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DBConverterOAE.Class;
using DBConverterOAE.Enums;
using DRATELIO.DataManagement.Enums;
using DRATELIO.LoggingLib;

namespace DBConverterOAE.ViewModels
{
    internal class ConversionStatisticViewModel
    {
        private readonly IList<PatientBaseViewModel> m_patientViewModels;

        /// <summary>
        /// Patients counted here are not in the list; they add to the corrupt figure but not to the
        /// "of N selected" total.
        /// </summary>
        private readonly int m_numberOfCorruptPatients;

        public ConversionStatisticViewModel(IList<PatientBaseViewModel> patientViewModels, int numberOfCorruptPatients)
        {
            if (patientViewModels == null)
            {
                MessageLogger.Log(LevelEnum.Error, this, Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_patientViewModels = patientViewModels ?? new List<PatientBaseViewModel>();
            m_numberOfCorruptPatients = numberOfCorruptPatients;
        }

        public IEnumerable<string> ShortStatisticOfConversion
        {
            get
            {
                var numberOfConvertedPatients = m_patientViewModels.Count(patient => patient.IsSaved);
                var numberOfCorruptPatients = m_numberOfCorruptPatients + m_patientViewModels.Count(patient => patient.PatientNotSavedDueError);
                yield return $"{numberOfConvertedPatients} of {m_patientViewModels.Count} selected patient(s) successfully converted "
                    + FormatNumbers(numberOfCorruptPatients, m_patientViewModels.Count - numberOfConvertedPatients - numberOfCorruptPatients);

                var numberOfModifiedClientIDs = m_patientViewModels.Count(patient => patient.IsSocialSecurityNumberModified);
                if (0 < numberOfModifiedClientIDs)
                {
                    yield return $"{numberOfModifiedClientIDs} client-ID(s) had to be modified";
                }

                var statistics = m_patientViewModels.SelectMany(patient => patient.SessionsResultStatistic).ToList();
                var oaeStatistics = statistics.Where(statistic => statistic.MeasurementCategory == MeasurementCategory.Oae).ToList();
                yield return StatisticLine(
                    oaeStatistics.Sum(statistic => statistic.NumberOfConvertibleMeasurements),
                    oaeStatistics.Sum(statistic => statistic.NumberOfSavedMeasurements),
                    oaeStatistics.Where(statistic => !statistic.IsNotSupportedSession).Sum(statistic => statistic.NumberOfCorruptMeasurements),
                    MeasurementCategory.Oae.GetMeasurementTypeName());

                var numberOfNotSupportedSessions = statistics.Count(statistic => statistic.IsNotSupportedSession);
                yield return 0 < numberOfNotSupportedSessions
                    ? $"{numberOfNotSupportedSessions} session(s) not supported"
                    : string.Empty;
            }
        }

        /// <summary>
        /// Only positive counts are written: (2, 3) gives "( 2 corrupt, 3 skipped )", (0, 0) gives
        /// an empty string.
        /// </summary>
        private static string FormatNumbers(int corrupt, int skipped)
        {
            var parts = new List<string>();
            if (0 < corrupt)
            {
                parts.Add($"{corrupt} corrupt");
            }

            if (0 < skipped)
            {
                parts.Add($"{skipped} skipped");
            }

            return parts.Any() ? $"( {string.Join(", ", parts)} )" : string.Empty;
        }

        /// <summary>
        /// The shown total adds corrupt measurements to the convertible count, e.g. (10, 8, 1, "OAE")
        /// gives "8 of 11 OAE measurement(s) successfully converted ( 1 corrupt, 2 skipped )".
        /// </summary>
        private static string StatisticLine(int numberOfMeasurements, int numberOfSavedMeasurements, int numberOfCorruptMeasurements, string nameOfMeasurementCategory)
        {
            var result = new StringBuilder();
            if (0 < numberOfMeasurements || 0 < numberOfCorruptMeasurements)
            {
                result.Append($"{numberOfSavedMeasurements} of {numberOfMeasurements + numberOfCorruptMeasurements} {nameOfMeasurementCategory} measurement(s) successfully converted ");
                result.Append(FormatNumbers(numberOfCorruptMeasurements, numberOfMeasurements - numberOfSavedMeasurements));
            }

            return result.ToString();
        }
    }
}
