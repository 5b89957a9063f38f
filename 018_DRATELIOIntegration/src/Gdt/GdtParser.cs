/*
 * Reads GDT text back into an XGdt object. Each non-empty line is taken as a three-character
 * length prefix, a four-character key and a value, and the prefix is skipped without being
 * checked. Known keys fill the matching XGdt property and unknown keys are ignored. A few keys are
 * fallbacks that only fill a property the preferred key has left empty. The birth date is held
 * back until every line is read, because its format depends on the version line, which may come
 * later.
 */
using DRATELIO.Integration.Gdt;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace DRATELIO.Integration.Gdt
{
    public class GdtParser
    {
        public static XGdt GetXGdtDataFromGdtFile(string gdtData)
        {
            if (string.IsNullOrEmpty(gdtData))
            {
                return new XGdt();
            }

            // Splits on CRLF or LF so either line-ending convention parses. A trailing line break
            // yields an empty last line, which the loop skips.
            return GetXGdtDataFromGdtFile(gdtData.Split(new[] { "\r\n", "\n" }, StringSplitOptions.None));
        }

        public static XGdt GetXGdtDataFromGdtFile(IEnumerable<string> gdtDataLines)
        {
            // These defaults hold when the text has no version or format line: version 2.1 and
            // format "2".
            var xGdt = new XGdt
            {
                Version = XGdt.Version21,
                Format = "2"
            };

            string birthDate = null;
            // DefaultIfEmpty turns an empty sequence into a single null line, which the check
            // below skips.
            foreach (var line in gdtDataLines.DefaultIfEmpty())
            {
                if (string.IsNullOrEmpty(line)) continue;

                // A non-empty line shorter than seven characters makes Substring throw
                // ArgumentOutOfRangeException.
                var value = line.Substring(3);
                var property = value.Substring(0, 4);

                switch (property)
                {
                    // For a key that appears more than once, the later value overwrites the
                    // earlier one, except in the fallback cases below.
                    case "8000":
                        {
                            // int.Parse throws FormatException when the value is not an integer.
                            xGdt.RecordType = int.Parse(value.Substring(4));
                        }
                        break;

                    case "9218":
                        {
                            var gdtVersion = value.Substring(4);

                            // A writer pads the minor version to two digits, so a trailing zero
                            // that follows a single digit after the dot is removed. "02.10"
                            // becomes "02.1" and parses as 2.1, and "03.00" becomes "03.0". "3.0"
                            // is left as it is because the character three from the end is not a
                            // dot.
                            if (gdtVersion.Length >= 3 && gdtVersion.EndsWith("0") && gdtVersion[gdtVersion.Length - 3] == '.')
                                gdtVersion = gdtVersion.Remove(gdtVersion.Length - 1);

                            // The Version constructor throws on text it cannot parse.
                            xGdt.Version = new Version(gdtVersion);
                        }
                        break;

                    case "3000":
                        {
                            xGdt.PatientNumber = value.Substring(4);
                        }
                        break;

                    case "3101":
                        {
                            xGdt.LastName = value.Substring(4);
                        }
                        break;

                    case "3102":
                        {
                            xGdt.FirstName = value.Substring(4);
                        }
                        break;

                    case "3103":
                        {
                            // the date of birth is in one of two formats
                            // - "ddMMyyyy" for GDT 2.1
                            // - "yyyyMMdd" for GDT 3.0 and greater
                            // If we try to parse it here without any information for the target
                            // and/or GDT version, it is often unclear in which format it is.
                            // That's why we store the value in a temp variable until we read all lines.
                            birthDate = value.Substring(4);
                        }
                        break;

                    case "4104":
                        {
                            xGdt.NoOfHealthInsurance = value.Substring(4);
                        }
                        break;

                    // Fallback for NoOfHealthInsurance: it only fills an empty value. Since the
                    // 4104 case always overwrites, 4104 wins whichever of the two lines comes
                    // first.
                    case "2001":
                        {
                            if (string.IsNullOrEmpty(xGdt.NoOfHealthInsurance))
                            {
                                xGdt.NoOfHealthInsurance = value.Substring(4);
                            }
                        }
                        break;

                    case "0202":
                        {
                            xGdt.Insurer = value.Substring(4);
                        }
                        break;

                    // Same precedence: 0202 always sets Insurer, while 2002 only fills it when it
                    // is empty.
                    case "2002":
                        {
                            if (string.IsNullOrEmpty(xGdt.Insurer))
                            {
                                xGdt.Insurer = value.Substring(4);
                            }
                        }
                        break;

                    // Same for HealthInsuranceNumber, with 4111 preferred over 2003.
                    case "2003":
                        {
                            if (string.IsNullOrEmpty(xGdt.HealthInsuranceNumber))
                            {
                                xGdt.HealthInsuranceNumber = value.Substring(4);
                            }
                        }
                        break;

                    case "4111":
                        {
                            xGdt.HealthInsuranceNumber = value.Substring(4);
                        }
                        break;

                    case "3105":
                        {
                            xGdt.InsuranceNumber = value.Substring(4);
                        }
                        break;

                    case "4112":
                        {
                            xGdt.InsuranceStatus = value.Substring(4);
                        }
                        break;

                    case "4113":
                        {
                            xGdt.StatusAddition = value.Substring(4);
                        }
                        break;

                    case "0201":
                        {
                            xGdt.EstablishmentNumber = value.Substring(4);
                        }
                        break;

                    case "0212":
                        {
                            xGdt.PhysicianNumber = value.Substring(4);
                        }
                        break;

                    case "3106":
                        {
                            xGdt.Residence = value.Substring(4);
                        }
                        break;

                    case "3107":
                        {
                            xGdt.Address = value.Substring(4);
                        }
                        break;

                    case "3112":
                        {
                            xGdt.ZipCode = value.Substring(4);
                        }
                        break;

                    case "3113":
                        {
                            xGdt.City = value.Substring(4);
                        }
                        break;

                    case "3114":
                        {
                            xGdt.CountryCode = value.Substring(4);
                        }
                        break;
                    case "3618":
                        {
                            xGdt.Mobile = value.Substring(4);
                        }
                        break;
                    case "3619":
                        {
                            xGdt.EMail = value.Substring(4);
                        }
                        break;
                    case "3626":
                        {
                            xGdt.Telephone = value.Substring(4);
                        }
                        break;
                    case "3110":
                        {
                            xGdt.Gender = value.Substring(4);
                        }
                        break;
                    // Format is stored as the raw string, replacing the default "2".
                    case "9206":
                        {
                            xGdt.Format = value.Substring(4);
                        }
                        break;
                }
            }

            // Only values of exactly 8 characters are tried; any other length leaves DateOfBirth
            // unset.
            if (birthDate?.Length == 8)
            {
                // The version read last picks the pattern: 2.1 reads day, month, year and 3.0
                // reads year, month, day. A value that does not match leaves DateOfBirth unset
                // instead of throwing.
                string datetimeformat = xGdt.Version.Major < 3 ? "ddMMyyyy" : "yyyyMMdd";
                DateTime parsedBirthDate;
                if (DateTime.TryParseExact(birthDate, datetimeformat, CultureInfo.InvariantCulture, DateTimeStyles.None, out parsedBirthDate))
                    xGdt.DateOfBirth = parsedBirthDate;
            }

            return xGdt;
        }
    }
}
