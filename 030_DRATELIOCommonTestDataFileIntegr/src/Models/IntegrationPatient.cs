/*
 * Holds one patient's identity, insurance and contact details as exchanged with practice software.
 * Every property is settable and may be null.
 */
using System;
using DRATELIO.Common.TestData.FileIntegration.Enums;

namespace DRATELIO.Common.TestData.FileIntegration.Models
{
    [Serializable]
    public class IntegrationPatient
    {
        public IntegrationPatient()
        {
        }

        /// <summary>
        /// Sets only the four identity fields. All other properties stay null and Sex stays at its
        /// default.
        /// </summary>
        public IntegrationPatient(string id, string lastName, string firstName, DateTime? dateOfBirth)
        {
            Id = id;
            LastName = lastName;
            FirstName = firstName;
            DateOfBirth = dateOfBirth;
        }

        public string Id { get; set; }

        public string LastName { get; set; }

        public string FirstName { get; set; }

        /// <summary>
        /// Nullable here, although ToPatient always supplies a value.
        /// </summary>
        public DateTime? DateOfBirth { get; set; }

        public string AlternateId { get; set; }

        public IntegrationSex Sex { get; set; }

        public string Insurer { get; set; }

        public string InsuranceNumber { get; set; }

        public string ReferredBy { get; set; }

        public string Physician { get; set; }

        public string Occupation { get; set; }

        /// <summary>
        /// ToPatient fills this from GdtFile.NoOfHealthInsurance.
        /// </summary>
        public string BillingNumber { get; set; }

        public string Address { get; set; }

        /// <summary>
        /// ToPatient fills this from the GDT residence field.
        /// </summary>
        public string Address2 { get; set; }

        public string ZipCode { get; set; }

        public string City { get; set; }

        public string State { get; set; }

        public string Municipality { get; set; }

        public string Phone { get; set; }

        public string Mobile { get; set; }

        public string Email { get; set; }

        public string Fax { get; set; }
    }
}
