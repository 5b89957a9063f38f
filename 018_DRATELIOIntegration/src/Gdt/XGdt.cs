using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using System;
using System.Linq;

namespace DRATELIO.Integration.Gdt
{
    [GdtDateTimeFormat("Version21", "ddMMyyyy")]
    [GdtDateTimeFormat("Version30", "yyyyMMdd")]
    [GdtMultipleAllowedKeys("Version21", "8410", "8411", "8437", "8438")]
    public class XGdt : IExtraData<string>
    {
        public static Version Version21 = new Version(2, 1);
        public static Version Version30 = new Version(3, 0);
        public static Version Version31OrGreater = new Version(3, 1);
        public static (string Name, Version Version)[] AvailableVersions = { ("Version21", Version21), ("Version30", Version30), ("Version31OrGreater", Version31OrGreater) };

        /// <summary>
        /// File's location
        /// 
        /// Where this file (XGdt) was loaded from.
        /// </summary>
        public string Location { get; internal set; }

        /// <summary>
        /// Version no. of the format
        /// </summary>
        [GdtPropertyKey("Version21", "9218")]
        public Version Version { get; internal set; }

        /// <summary>
        /// ID of the data type
        /// </summary>
        [GdtPropertyKey("Version21", "8000")]
        public int RecordType { get; internal set; }

        /// <summary>
        /// Person name - last name
        /// </summary>
        [GdtPropertyKey("Version21", "3101")]
        public string LastName { get; set; }

        /// <summary>
        /// Person name - first name
        /// </summary>
        [GdtPropertyKey("Version21", "3102")]
        public string FirstName { get; set; }

        /// <summary>
        /// Birthday
        /// </summary>
        [GdtPropertyKey("Version21", "3103")]
        public DateTime? DateOfBirth { get; set; }

        /// <summary>
        /// Patient number
        /// </summary>
        [GdtPropertyKey("Version21", "3000")]
        public string PatientNumber { get; set; }

        /// <summary>
        /// Health insurance company based on AOK
        /// </summary>
        [GdtPropertyKey("Version30", "4104")]
        public string NoOfHealthInsurance { get; set; }

        /// <summary>
        /// House physican number (BSNR)
        /// The physican directory contains BSNR (initials + place of residence).
        /// Based on this key, the data can be transferred automatically.
        /// </summary>
        [GdtPropertyKey("Version30", "0212")]
        public string PhysicianNumber { get; set; }

        /// <summary>
        /// Operating no. of the practice/centre.
        /// 9-digit number as per KBV format. The operating no.
        /// is defined via the doctors settings.
        /// </summary>
        [GdtPropertyKey("Version30", "0201")]
        public string EstablishmentNumber { get; set; }

        /// <summary>
        /// Patient's insurance provider
        /// In the format of the health insurance travel note schema
        /// with all the relevant fields for the patient's travel note or
        /// if applicable enough context to link to them.
        /// </summary>
        [GdtPropertyKey("Version30", "0202")]
        public string Insurer { get; set; }

        /// <summary>
        /// Patinet's insurance number
        /// </summary>
        [GdtPropertyKey("Version30", "4111")]
        public string HealthInsuranceNumber { get; set; }

        /// <summary>
        /// Patient's insurance status addition
        /// </summary>
        [GdtPropertyKey("Version30", "4113")]
        public string StatusAddition { get; set; }

        /// <summary>
        /// Number of the insurance card
        /// </summary>
        [GdtPropertyKey("Version21", "3105")]
        public string InsuranceNumber { get; set; }

        /// <summary>
        /// Person group related to the insurance (status)
        /// </summary>
        [GdtPropertyKey("Version30", "4112")]
        public string InsuranceStatus { get; set; }

        /// <summary>
        /// Residence Code
        /// </summary>
        [GdtPropertyKey("Version21", "3106")]
        public string Residence { get; set; }

        /// <summary>
        /// Address
        /// </summary>
        [GdtPropertyKey("Version21", "3107")]
        public string Address { get; set; }

        /// <summary>
        /// Code for area
        /// </summary>
        [GdtPropertyKey("Version30", "3112")]
        public string ZipCode { get; set; }

        /// <summary>
        /// City
        /// </summary>
        [GdtPropertyKey("Version30", "3113")]
        public string City { get; set; }

        /// <summary>
        /// Raw code for the country.
        /// Possible values: DEU, GBR
        /// </summary>
        [GdtPropertyKey("Version30", "3114")]
        public string CountryCode { get; set; }

        /// <summary>
        /// Mobile
        /// </summary>
        [GdtPropertyKey("Version30", "3618")]
        public string Mobile { get; set; }

        /// <summary>
        /// E-mail address
        /// </summary>
        [GdtPropertyKey("Version30", "3619")]
        public string EMail { get; set; }

        /// <summary>
        /// Phone number
        /// </summary>
        [GdtPropertyKey("Version30", "3626")]
        public string Telephone { get; set; }

        /// <summary>
        /// Gender
        /// "1"=Male, "2"=Female
        /// </summary>
        [GdtPropertyKey("Version21", "3110")]
        public string Gender { get; set; }

        /// <summary>
        /// Length of current file in bytes
        /// </summary>
        [GdtPropertyKey("Version21", "8100")]
        [GdtPropertyKey("Version31OrGreater", "8004")]
        public string FileSize { get; set; }

        /// <summary>
        /// Manufacturer
        /// </summary>
        [GdtPropertyKey("Version21", "0102")]
        public string Company { get; set; }

        /// <summary>
        /// Name of the device/software
        /// </summary>
        [GdtPropertyKey("Version21", "0103")]
        public string Software { get; set; }

        /// <summary>
        /// Software version
        /// </summary>
        [GdtPropertyKey("Version21", "0132")]
        public string SoftwareVersion { get; set; }

        /// <summary>
        /// Date of examination
        /// </summary>
        [GdtPropertyKey("Version21", "6200")]
        public DateTime? DateOfSession { get; set; }

        /// <summary>
        /// Time of examination
        /// </summary>
        [GdtPropertyKey("Version21", "6201")]
        public string TimeOfSession { get; set; }

        /// <summary>
        /// ID of the exam type
        /// </summary>
        [GdtPropertyKey("Version21", "8402")]
        public string ProcedureId { get; set; }

        /// <summary>
        /// Numeric code for coding type
        /// </summary>
        [GdtPropertyKey("Version21", "9206")]
        public object Format { get; set; }

        [GdtPropertyKey("Version21", "8316")]
        public string Sender { get; set; }

        [GdtPropertyKey("Version21", "6302")]
        public string HasFile { get; set; }

        [GdtPropertyKey("Version21", "6303")]
        public string FileFormat { get; set; }

        [GdtPropertyKey("Version21", "6304")]
        public string FileContent { get; set; }

        [GdtPropertyKey("Version21", "6305")]
        public string FilePath { get; set; }

        /// <summary>
        /// Comment on the patient records
        /// </summary>
        [GdtPropertyKey("Version21", "6227", 999)]
        public string Comment { get; set; }

        /// <summary>
        /// Examiner, which is logged in into the new CP at the time of export
        /// </summary>
        [GdtPropertyKey("Version21", "6332")]
        public string Examiner { get; set; }

        /// <summary>
        /// Intended use: Additional external measurement systems => Similarly Chapter 1.8.2
        /// Value per use: Measurement system
        /// </summary>
        [GdtPropertyKey("Version21", "8410")]
        public string TestIdent { get; set; }

        /// <summary>
        /// Intended use: Additional external measurement systems => Similarly Chapter 1.8.2
        /// Value per use: Specification of the measuremen
        /// </summary>
        [GdtPropertyKey("Version21", "8411")]
        public string TestDescription { get; set; }

        /// <summary>
        /// Intended use: Additional external measurement systems => Similarly Chapter 1.8.2
        /// Value per use: Unit of measure
        /// </summary>
        [GdtPropertyKey("Version21", "8437")]
        public string Units { get; set; }

        /// <summary>
        /// Series of measured values
        /// </summary>
        [GdtPropertyKey("Version21", "8438", 999)]
        public string DataStream { get; set; }

        [GdtPropertyKey("Version30", "8001")]
        public string EndCommand { get; set; }
    }
}
