/*
 * Builds the summary lines shown after a conversion, from the patient view models plus a count of
 * corrupt patients that are not in that list. `ShortStatisticOfConversion` yields a patient line,
 * then an optional line for modified client IDs, one line each for immittance and audiometry, and
 * a line for unsupported sessions. Every number is recomputed from each patient's per-session
 * statistics whenever the sequence is enumerated, so later changes to the patients show up on the
 * next enumeration.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.DataManagement.Enums;
using DRATELIO.SybeNo.Class;
using DBConverter.Enums;

namespace DBConverter.ViewModels
{
    internal class ConversionStatisticViewModel 
    {
        private readonly IList<DRATELIOPatientViewModel> m_patientViewModels;
        /// <summary>
        /// Patients counted here are not in the list; they add to the corrupt figure but not to the
        /// "of N selected" total.
        /// </summary>
        private int m_numberOfCorruptPatients;

        public ConversionStatisticViewModel(IList<DRATELIOPatientViewModel> patientViewModels,
            int numberOfCorruptPatients)
        {
            // A null list is logged under DB10 and replaced by an empty one, so every count
            // becomes zero.
            if (patientViewModels == null)
            {
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                m_patientViewModels = new List<DRATELIOPatientViewModel>();
            }
            else
            {
                m_patientViewModels = patientViewModels;
            }

            m_numberOfCorruptPatients = numberOfCorruptPatients;
        }

        protected int NumberOfModifiedSocialSecurityNumber =>
            m_patientViewModels.Count(patient => patient.IsSocialSecurityNumberModified);
        
        public IEnumerable<string> ShortStatisticOfConversion
        {
            get
            {
                // Example: 10 patients with 7 saved, 1 failed with an error, and 2 corrupt from
                // outside gives corrupt 3 and skipped 10 − 7 − 3 = 0. The line reads "7 of 10
                // selected patient(s) successfully converted ( 3 corrupt )".
                var numberOfConvertedPatients = m_patientViewModels.Count(patient => patient.PatientSaved);
                string conversionResult = $"{numberOfConvertedPatients} of {m_patientViewModels.Count} selected patient(s) successfully converted ";
                int numberOfCorruptPatients = m_numberOfCorruptPatients + m_patientViewModels.Count(patient => patient.PatientNotSavedDueError);
                // A skipped value of zero or below is dropped by `FormatNumbers`.
                yield return conversionResult + FormatNumbers(numberOfCorruptPatients, m_patientViewModels.Count - numberOfConvertedPatients - numberOfCorruptPatients);

                int numberOfModifiedClientIDs = NumberOfModifiedSocialSecurityNumber;
                if (0 < numberOfModifiedClientIDs)
                {
                    yield return $"{numberOfModifiedClientIDs} client-ID(s) had to be modified";
                }

                yield return StatisticLine(MeasurementCategory.Impedance);
                yield return StatisticLine(MeasurementCategory.Audiometry);
                yield return StatisticLineOfNotSupported(GetNumberOfNotSupportedSessions());
            }
        }

        /// <summary>
        /// Only positive counts are written. The separator changes to ", " after the corrupt part,
        /// and the closing " )" appears only if something was written. (2, 3) gives "( 2 corrupt,
        /// 3 skipped )", (0, 4) gives "( 4 skipped )", and (0, 0) gives an empty string.
        /// </summary>
        private string FormatNumbers(int corrupt, int skipped)
        {
            string result = string.Empty;
            string span = "(";
            string spanEnd = string.Empty;

            if (0 < corrupt)
            {
                result += $"{span} {corrupt} corrupt";
                span = ", ";
                spanEnd = " )";
            }
            if (0 < skipped)
            {
                result += $"{span} {skipped} skipped";
                spanEnd = " )";
            }

            return result + spanEnd;
        }

        /// <summary>
        /// Collects the four counts for one category and passes them on with the category name in
        /// lower case.
        /// </summary>
        private string StatisticLine(MeasurementCategory measurementCategory)
        {
            return StatisticLine(
                GetNumberOfMeasurements(measurementCategory),
                GetNumberOfSavedMeasurements(measurementCategory),
                GetNumberOfCorruptMeasurements(measurementCategory),
                GetNumberOfSkippedMeasurements(measurementCategory),
                GetMeasurementTypeName(measurementCategory).ToLower());
        }

        /// <summary>
        /// Counts convertible measurements over all sessions of the category, unsupported sessions
        /// included.
        /// </summary>
        protected int GetNumberOfMeasurements(MeasurementCategory measurementCategory)
        {
            return m_patientViewModels.Sum(patient =>
                patient.SessionsResultStatistic
                    .Where(sessionsStatistic => sessionsStatistic.MeasurementCategory == measurementCategory)
                    .Sum(statistic => statistic.NumberOfConvertibleMeasurements));
        }

        protected int GetNumberOfSavedMeasurements(MeasurementCategory measurementCategory)
        {
            return m_patientViewModels.Sum(patient =>
                patient.SessionsResultStatistic
                    .Where(sessionsStatistic => sessionsStatistic.MeasurementCategory == measurementCategory)
                    .Sum(statistic => statistic.NumberOfSavedMeasurements));
        }

        /// <summary>
        /// Unlike the totals above, this leaves out unsupported sessions.
        /// </summary>
        protected int GetNumberOfCorruptMeasurements(MeasurementCategory measurementCategory)
        {
            return m_patientViewModels.Sum(patient =>
                patient.SessionsResultStatistic
                    .Where(sessionsStatistic => sessionsStatistic.MeasurementCategory == measurementCategory && !sessionsStatistic.IsNotSupportedSession)
                    .Sum(statistic => statistic.NumberOfCorruptMeasurements));
        }

        /// <summary>
        /// Counts sessions, not measurements, across all categories.
        /// </summary>
        protected int GetNumberOfNotSupportedSessions()
        {
            return m_patientViewModels
                .SelectMany(patient => patient.SessionsResultStatistic)
                .Count(statistic => statistic.IsNotSupportedSession);
        }

        protected int GetNumberOfSkippedMeasurements(MeasurementCategory measurementCategory)
        {
            // Derived rather than stored. For example, 12 convertible and 9 saved gives 3 skipped.
            return GetNumberOfMeasurements(measurementCategory) - GetNumberOfSavedMeasurements(measurementCategory);
        }

        /// <summary>
        /// Only Impedance and Audiometry are requested. Any other category gets "Unknown".
        /// </summary>
        private string GetMeasurementTypeName(MeasurementCategory measurementType)
        {
            switch (measurementType)
            {
                case MeasurementCategory.Impedance:
                    return "Immittance";
                case MeasurementCategory.Audiometry:
                    return "Audiometry";
                default:
                    return "Unknown";
            }
        }

        /// <summary>
        /// The shown total adds corrupt measurements to the convertible count. For example, (10, 8,
        /// 1, 2, "immittance") gives "8 of 11 immittance measurement(s) successfully converted ( 1
        /// corrupt,  2 skipped )". When both counts are zero, the empty string is still yielded as
        /// a line.
        /// </summary>
        protected string StatisticLine(int numberOfMeasurements,
            int numberOfSavedMeasurements,
            int numberOfCorruptMeasurements,
            int numberOfSkippedMeasurements,
            string nameOfMeasurementCategory)
        {
            StringBuilder result = new StringBuilder();
            if (0 < numberOfMeasurements || 0 < numberOfCorruptMeasurements)
            {
                result.AppendFormat("{0} of {1} {2} measurement(s) successfully converted ",
                    numberOfSavedMeasurements,
                    numberOfMeasurements + numberOfCorruptMeasurements,
                    nameOfMeasurementCategory);

                if (0 < numberOfCorruptMeasurements || 0 < numberOfSkippedMeasurements)
                {
                    result.Append(FormatNumbers(numberOfCorruptMeasurements, numberOfSkippedMeasurements));
                }
            }

            return result.ToString();
        }

        private string StatisticLineOfNotSupported(int numberOfNotSupportedSessions)
        {
            // Always starts with a line break, so the result is a bare line break when there are
            // no unsupported sessions.
            StringBuilder result = new StringBuilder();
            result.AppendLine();
            if (0 < numberOfNotSupportedSessions)
            {
                result.AppendFormat("{0} session(s) not supported",
                    numberOfNotSupportedSessions);
            }

            return result.ToString();
        }
    }
}
