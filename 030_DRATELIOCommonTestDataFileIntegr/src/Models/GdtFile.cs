/*
 * Maps GDT record keys to typed properties for each version and holds the patient data read from a
 * file. GdtFileBuilder looks up the GdtPropertyKey attributes by property name and version to get
 * a field's key and length limit. The class attributes give the date pattern and the keys that may
 * repeat. GdtPatientImporter fills the properties from file lines, and ToPatient converts the
 * result into an IntegrationPatient.
 */
using System;
using DRATELIO.Common.TestData.FileIntegration.Attributes;
using DRATELIO.Common.TestData.FileIntegration.Enums;
using DRATELIO.Common.TestData.FileIntegration.Extensions;

namespace DRATELIO.Common.TestData.FileIntegration.Models
{
    /// <summary>
    /// Version 2.1 dates are day-first and 3.0 dates year-first. Only the four listed keys may
    /// appear more than once, so the builder writes them with AddData.
    /// </summary>
    [Serializable]
    [GdtDateTimeFormat(nameof(GdtFile.Version21), "ddMMyyyy")]
    [GdtDateTimeFormat(nameof(GdtFile.Version30), "yyyyMMdd")]
    [GdtMultipleAllowedKeys(nameof(GdtFile.Version21), "8410", "8411", "8437", "8438")]
    public class GdtFile
    {
        private static Version Version21 => GdtAttributeExtensions.Version21;
        private static Version Version30 => GdtAttributeExtensions.Version30;
        private static Version Version31OrGreater => GdtAttributeExtensions.Version31OrGreater;

        /// <summary>
        /// The builder writes this as two-digit major and minor parts, such as "02.10".
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "9218")]
        public Version Version { get; internal set; }

        /// <summary>
        /// The builder sets this from its constructor, and the importer parses it as an integer.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "8000")]
        public int RecordType { get; internal set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "3101")]
        public string LastName { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "3102")]
        public string FirstName { get; set; }

        /// <summary>
        /// Written with the version's date pattern. The importer parses it only when the raw value
        /// has eight characters.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "3103")]
        public DateTime? DateOfBirth { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "3000")]
        public string PatientNumber { get; set; }

        /// <summary>
        /// Versichertenart
        /// Kennzeichen der Kostenträger für Versicherte; amtlicher Schlüssel der Kassen ärztlichen Vereinigungen – 8stellig numerisch
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "4104")]
        public string NoOfHealthInsurance { get; set; }

        /// <summary>
        /// Überweisender Arzt, Kennzeichen des überweisenden Arztes im Direktbereich (6701, 6702, 6703, 6704, 6705, 6706), amtlicher Schlüssel der Kassen ärztlichen Vereinigungen – 9stellig alphanumerisch
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "0212")]
        public string PhysicianNumber { get; set; }

        /// <summary>
        /// Betriebsnummer, amtlicher Schlüssel der Kassen ärztlichen Vereinigungen – 7stellig numerisch
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "0201")]
        public string EstablishmentNumber { get; set; }

        /// <summary>
        /// Kennzeichen des Kostenträgers für Versicherte, amtlicher Schlüssel der Kassen ärztlichen Vereinigungen – 9stellig numerisch
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "0202")]
        public string Insurer { get; set; }

        /// <summary>
        /// Versichertennummer des Patienten (Mitgliedsnummer)
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "4111")]
        public string HealthInsuranceNumber { get; set; }

        /// <summary>
        /// Statuszusatz
        /// Amtlicher Statuszusatz der Kassen ärztlichen Vereinigungen – 2stellig numerisch
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "4113")]
        public string StatusAddition { get; set; }

        /// <summary>
        /// Versichertennummer des Patienten
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "3105")]
        public string InsuranceNumber { get; set; }

        /// <summary>
        /// Versichertenstatus
        /// Amtlicher Versichertenstatus der Kassen ärztlichen Vereinigungen – 1stellig numerisch
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "4112")]
        public string InsuranceStatus { get; set; }

        /// <summary>
        /// ToPatient copies this into Address2.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "3106")]
        public string Residence { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "3107")]
        public string Address { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version30), "3112")]
        public string ZipCode { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version30), "3113")]
        public string City { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version30), "3114")]
        public string CountryCode { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version30), "3618")]
        public string Mobile { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version30), "3619")]
        public string EMail { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version30), "3626")]
        public string Telephone { get; set; }

        /// <summary>
        /// Read as a number in ToPatient: 1 and 2 select a sex, and any other number gives Unknown.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "3110")]
        public string Gender { get; set; }

        /// <summary>
        /// Carries one key for Version21 and another for Version31OrGreater. Which one a lookup
        /// returns depends on the version passed to GetAttribute.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "8100")]
        [GdtPropertyKey(nameof(GdtFile.Version31OrGreater), "8004")]
        public string FileSize { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "0102")]
        public string Company { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "0103")]
        public string Software { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "0132")]
        public string SoftwareVersion { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "6200")]
        public DateTimeOffset? DateOfSession { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "6201")]
        public string TimeOfSession { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "8402")]
        public string ProcedureId { get; set; }

        /// <summary>
        /// Typed as object because the builder writes the enum's number as text and the importer
        /// stores the raw value.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "9206")]
        public object Format { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "8316")]
        public string Sender { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "6303")]
        public string FileFormat { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "6304")]
        public string FileContent { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "6305")]
        public string FilePath { get; set; }

        /// <summary>
        /// The builder splits values longer than 999 characters into several lines under this key.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "6227", maxLength: 999)]
        public string Comment { get; set; }

        /// <summary>
        /// Untersucher
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "6332")]
        public string Examiner { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "8410")]
        public string TestIdent { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "8411")]
        public string TestDescription { get; set; }

        [GdtPropertyKey(nameof(GdtFile.Version21), "8437")]
        public string Units { get; set; }

        /// <summary>
        /// One of the repeatable keys, so each entry is added with AddData, and long ones are split
        /// at 999 characters.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version21), "8438", maxLength: 999)]
        public string DataStream { get; set; }

        /// <summary>
        /// Save writes this just before computing the file size, so it counts toward the size.
        /// </summary>
        [GdtPropertyKey(nameof(GdtFile.Version30), "8001")]
        public string EndCommand { get; set; }

        /// <summary>
        /// True only when the parsed record type equals 6302.
        /// </summary>
        public bool IsRecordTypeNewExamination() => RecordType == 6302;

        /// <summary>
        /// Any one of the four identity fields is enough, so a file with only a birth date passes.
        /// </summary>
        public bool HasSufficientPatientInformation()
        {
            return !string.IsNullOrEmpty(FirstName) || !string.IsNullOrEmpty(LastName) || DateOfBirth.HasValue || !string.IsNullOrEmpty(PatientNumber);
        }

        /// <summary>
        /// A missing birth date becomes default(DateTime) rather than null. Insurance status,
        /// status addition, establishment number, health insurance number and country code are not
        /// carried over.
        /// </summary>
        public IntegrationPatient ToPatient()
        {
            var patient = new IntegrationPatient
            {
                LastName = LastName,
                FirstName = FirstName,
                DateOfBirth = DateOfBirth ?? default,
                Id = PatientNumber,
                Insurer = Insurer,
                Physician = PhysicianNumber,
                InsuranceNumber = InsuranceNumber,
                Address = Address,
                Address2 = Residence,
                ZipCode = ZipCode,
                City = City,
                Email = EMail,
                Phone = Telephone,
                Mobile = Mobile,
                BillingNumber = NoOfHealthInsurance,
            };

            // A missing or non-numeric gender leaves Sex at the enum's default value.
            if (int.TryParse(Gender, out var sex))
            {
                switch (sex)
                {
                    case 1:
                        patient.Sex = IntegrationSex.Male;
                        break;
                    case 2:
                        patient.Sex = IntegrationSex.Female;
                        break;
                    default:
                        patient.Sex = IntegrationSex.Unknown;
                        break;
                }
            }

            return patient;
        }
    }
}
