/*
 * Static extension methods that translate patient and session records from the clinical database
 * into file-exchange models, and copy an exchange patient back onto a database patient. The
 * outward patient mapping carries only identifier, names, sex and birth date, while the inward
 * update overwrites every demographic field. Sex and gender are converted by local switch
 * functions that throw on any value outside the three named members. The session mapping flattens
 * rich-text notes to plain text before building the exchange session.
 */
using System;
using DRATELIO.Common.TestData.FileIntegration.Enums;
using DRATELIO.Common.TestData.FileIntegration.Models;
using DRATELIO.DataManagement.Class;

namespace DRATELIO.Integration
{
    public static class IntegrationExtensions
    {
        /// <summary>
        /// Id prefers SocialSecurityNumber and falls back to PatientNo only when the former is null
        /// or empty, so an empty number with PatientNo "P17" yields Id "P17".
        /// </summary>
        public static IntegrationPatient ToIntegrationPatient(this SELDAVEX.Common.DatabaseInterface.IPatient patient)
        {
            IntegrationSex ToSex(SELDAVEX.Common.DatabaseInterface.Gender gender)
            {
                switch (gender)
                {
                    case SELDAVEX.Common.DatabaseInterface.Gender.Male:
                        return IntegrationSex.Male;
                    case SELDAVEX.Common.DatabaseInterface.Gender.Female:
                        return IntegrationSex.Female;
                    case SELDAVEX.Common.DatabaseInterface.Gender.Undefined:
                        return IntegrationSex.Undefined;
                    default:
                        // Reached only for a gender value that is not one of the three named
                        // members, such as an integer cast to the enum.
                        throw new ArgumentOutOfRangeException(nameof(gender), gender, null);
                }
            }

            return new IntegrationPatient
            {
                Id = string.IsNullOrEmpty(patient.SocialSecurityNumber) ? patient.PatientNo : patient.SocialSecurityNumber,
                LastName = patient.LastName,
                FirstName = patient.FirstName,
                Sex = ToSex(patient.Gender),
                DateOfBirth = patient.BirthDate
            };
        }

        public static IntegrationSession ToIntegrationSession(this SELDAVEX.Common.DatabaseInterface.ISession session)
        {
            // Description is parsed into a flow document and then reduced to raw text, so the
            // exchange comment never carries formatting.
            var document = session.Description.ToFlowDocument();
            var description = document.GetRawText(true);

            return new IntegrationSession(
                session.ScreenerName,
                session.Facility,
                null,
                null,
                description,
                session.CreateDate);
        }

        /// <summary>
        /// Assigns every field unconditionally, so a null in the exchange patient replaces any
        /// existing value. Id goes to SocialSecurityNumber and AlternateId to PatientNo. A patient
        /// exported with Id taken from PatientNo therefore comes back with that number as its
        /// SocialSecurityNumber.
        /// </summary>
        public static void UpdateFrom(this SELDAVEX.Common.DatabaseInterface.IPatient patient, IntegrationPatient integrationPatient)
        {
            SELDAVEX.Common.DatabaseInterface.Gender ToGender(IntegrationSex integrationSex)
            {
                switch (integrationSex)
                {
                    case IntegrationSex.Male:
                        return SELDAVEX.Common.DatabaseInterface.Gender.Male;
                    case IntegrationSex.Female:
                        return SELDAVEX.Common.DatabaseInterface.Gender.Female;
                    case IntegrationSex.Undefined:
                        return SELDAVEX.Common.DatabaseInterface.Gender.Undefined;
                    default:
                        throw new ArgumentOutOfRangeException(nameof(integrationSex), integrationSex, null);
                }
            }

            patient.LastName = integrationPatient.LastName;
            patient.FirstName = integrationPatient.FirstName;
            // The database field takes no null, so an absent birth date is stored as
            // DateTime.MinValue.
            patient.BirthDate = integrationPatient.DateOfBirth ?? DateTime.MinValue;
            patient.SocialSecurityNumber = integrationPatient.Id;
            patient.PatientNo = integrationPatient.AlternateId;
            patient.Gender = ToGender(integrationPatient.Sex);
            patient.Insurer = integrationPatient.Insurer;
            patient.InsuranceNumber = integrationPatient.InsuranceNumber;
            patient.ReferredBy = integrationPatient.ReferredBy;
            patient.Physician = integrationPatient.Physician;
            patient.Occupation = integrationPatient.Occupation;
            patient.BillingNumber = integrationPatient.BillingNumber;
            patient.Address = integrationPatient.Address;
            patient.Address2 = integrationPatient.Address2;
            patient.ZipCode = integrationPatient.ZipCode;
            patient.City = integrationPatient.City;
            patient.State = integrationPatient.State;
            // The exchange Municipality field maps to the differently named Municipal field.
            patient.Municipal = integrationPatient.Municipality;
            patient.Phone = integrationPatient.Phone;
            patient.Mobile = integrationPatient.Mobile;
            patient.Email = integrationPatient.Email;
            patient.Fax = integrationPatient.Fax;
        }
    }
}
