/*
 * Parses GDT request content, from a file or a string, into a GdtFile. Each line is read as a
 * three-character length, a four-character key and a value. Known keys fill the matching
 * properties and all other keys are ignored. The birth date is parsed only after every line is
 * read, because its pattern depends on the version record, which may appear anywhere in the
 * content. Optionally, the version found is checked against the supported list.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DRATELIO.Common.TestData.FileIntegration.Extensions;
using DRATELIO.Common.TestData.FileIntegration.Models;

namespace DRATELIO.Common.TestData.FileIntegration.Import
{
    public class GdtPatientImporter : IPatientImporter<GdtFile>
    {
        /// <summary>
        /// When true, Import throws NotSupportedException for versions not among the available
        /// ones. Otherwise any version is accepted.
        /// </summary>
        private readonly bool m_throwExceptionOnUnsupportedVersion;

        static GdtPatientImporter() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

        public GdtPatientImporter(bool throwExceptionOnUnsupportedVersion = false)
        {
            m_throwExceptionOnUnsupportedVersion = throwExceptionOnUnsupportedVersion;
        }

        public GdtFile ImportFromFile(string importFilePath)
        {
            // Decoded with the system's ANSI code page, not with the format named in the file's own
            // format record.
            return Import(File.ReadAllLines(importFilePath, System.Text.Encoding.GetEncoding(0)));
        }

        public GdtFile ImportFromContent(string importFileContent)
        {
            // Lines may end in CR LF, the format's norm, or in a bare LF.
            return Import(importFileContent.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
        }

        private GdtFile Import(IEnumerable<string> gdtDataLines)
        {
            // These defaults stay when the content has no version or format record.
            var gdtPatient = new GdtFile { Version = new Version(2, 1), Format = "2" };
            string dateOfBirth = null;

            // DefaultIfEmpty turns empty input into one null line, which is skipped, so empty
            // content returns the defaults.
            foreach (var line in gdtDataLines.DefaultIfEmpty())
            {
                if (!string.IsNullOrEmpty(line))
                {
                    // The length prefix is skipped without being checked. A non-empty line shorter
                    // than seven characters makes Substring throw.
                    var data = line.Substring(3);

                    switch (data.Substring(0, 4))
                    {
                        case "8000":
                            // int.Parse throws FormatException for a non-numeric record type.
                            gdtPatient.RecordType = int.Parse(data.Substring(4));
                            break;
                        case "9218":
                            // Trailing zeros are trimmed, so "02.10" becomes "02.1", which parses
                            // as version 2.1, and "03.00" becomes "03.0".
                            var version = data.Substring(4).TrimEnd('0');
                            gdtPatient.Version = new Version(version.EndsWith(".") ? version + "0" : version);
                            break;
                        case "3000":
                            gdtPatient.PatientNumber = data.Substring(4);
                            break;
                        case "3101":
                            gdtPatient.LastName = data.Substring(4);
                            break;
                        case "3102":
                            gdtPatient.FirstName = data.Substring(4);
                            break;
                        case "3103":
                            dateOfBirth = data.Substring(4);
                            break;
                        case "4104":
                            gdtPatient.NoOfHealthInsurance = data.Substring(4);
                            break;
                        // A fallback only: once NoOfHealthInsurance has a value this key is
                        // skipped, while a later 4104 line still overwrites it. So 4104 wins in
                        // either order.
                        case "2001":
                            if (!string.IsNullOrEmpty(gdtPatient.NoOfHealthInsurance)) continue;
                            gdtPatient.NoOfHealthInsurance = data.Substring(4);
                            break;
                        case "0202":
                            gdtPatient.Insurer = data.Substring(4);
                            break;
                        // The same fallback rule for Insurer, with 0202 taking precedence.
                        case "2002":
                            if (!string.IsNullOrEmpty(gdtPatient.Insurer)) continue;
                            gdtPatient.Insurer = data.Substring(4);
                            break;
                        // The same fallback rule for HealthInsuranceNumber, with 4111 taking
                        // precedence.
                        case "2003":
                            if (!string.IsNullOrEmpty(gdtPatient.HealthInsuranceNumber)) continue;
                            gdtPatient.HealthInsuranceNumber = data.Substring(4);
                            break;
                        case "4111":
                            gdtPatient.HealthInsuranceNumber = data.Substring(4);
                            break;
                        case "3105":
                            gdtPatient.InsuranceNumber = data.Substring(4);
                            break;
                        case "4112":
                            gdtPatient.InsuranceStatus = data.Substring(4);
                            break;
                        case "4113":
                            gdtPatient.StatusAddition = data.Substring(4);
                            break;
                        case "0201":
                            gdtPatient.EstablishmentNumber = data.Substring(4);
                            break;
                        case "0212":
                            gdtPatient.PhysicianNumber = data.Substring(4);
                            break;
                        case "3106":
                            gdtPatient.Residence = data.Substring(4);
                            break;
                        case "3107":
                            gdtPatient.Address = data.Substring(4);
                            break;
                        case "3112":
                            gdtPatient.ZipCode = data.Substring(4);
                            break;
                        case "3113":
                            gdtPatient.City = data.Substring(4);
                            break;
                        case "3114":
                            gdtPatient.CountryCode = data.Substring(4);
                            break;
                        case "3618":
                            gdtPatient.Mobile = data.Substring(4);
                            break;
                        case "3619":
                            gdtPatient.EMail = data.Substring(4);
                            break;
                        case "3626":
                            gdtPatient.Telephone = data.Substring(4);
                            break;
                        case "3110":
                            gdtPatient.Gender = data.Substring(4);
                            break;
                        case "9206":
                            gdtPatient.Format = data.Substring(4);
                            break;
                    }
                }
            }

            // A missing birth date, or one not exactly eight characters long, leaves DateOfBirth
            // null. An eight-character value that does not match the pattern makes ParseExact
            // throw FormatException.
            if (dateOfBirth?.Length == 8)
            {
                // Below major version 3, "05031990" reads as 5 March 1990. From version 3 on, the
                // year comes first, as in "19900305".
                var dateFormat = gdtPatient.Version.Major < 3 ? "ddMMyyyy" : "yyyyMMdd";
                gdtPatient.DateOfBirth = DateTime.ParseExact(dateOfBirth, dateFormat, CultureInfo.InvariantCulture);
            }

            if (m_throwExceptionOnUnsupportedVersion)
            {
                // The parsed version must exactly equal one of the listed versions.
                if (!GdtAttributeExtensions.AvailableVersions.Select(tuple => tuple.Version).Contains(gdtPatient.Version))
                {
                    throw new NotSupportedException($"GDT import file version '{gdtPatient.Version}' is not supported");
                }
            }

            return gdtPatient;
        }
    }
}
