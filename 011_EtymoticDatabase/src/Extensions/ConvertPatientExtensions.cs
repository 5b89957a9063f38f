/*
 * Copies the demographic fields of a source patient row onto a patient created by the application,
 * and marks that patient as imported from the given source and not insured.
 */
using SELDAVEX.Common.DatabaseInterface;
using EtymoticDatabase.Models;

namespace EtymoticDatabase.Extensions
{
    internal static class ConvertPatientExtensions
    {
        public static void CopyTo(
            this EtymoticPatient patientToCopy, 
            IPatient patient, 
            string friendlySourceName)
        {
            patient.Remarks = patientToCopy.Notes;
            patient.BirthDate = patientToCopy.DateOfBirth;
            patient.Gender = patientToCopy.Sex.ToGender();
            patient.PatientNo = patientToCopy.AlternatePatientId;
            patient.LastName = patientToCopy.LastName;
            patient.FirstName = patientToCopy.FirstName;
            // Null parts concatenate as empty strings, so a missing first name leaves a leading
            // space, and when both names are missing the result is a single space.
            patient.MothersName = patientToCopy.MotherFirstName + " " + patientToCopy.MotherLastName;
            patient.Physician = patientToCopy.Physician;
            patient.IsInsured = false;
            patient.IsImported = true;
            patient.ImportSource = friendlySourceName;    
        }

        /// <summary>
        /// Only the exact codes "M" and "F" are recognised. Lowercase letters, other codes or null
        /// give Unknown.
        /// </summary>
        private static Gender ToGender(this string gender)
        {
            switch (gender)
            {
                case "M":
                    return Gender.Male;
                case "F":
                    return Gender.Female;
                default:
                    return Gender.Unknown;
            }
        }
    }
}
