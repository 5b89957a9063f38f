/*
 * Builds a GDT record as an ordered list of (key, value, maximum length) entries and writes it out
 * as text. Callers pass XGdt property names, and each name is resolved through XGdt's attributes
 * for the chosen version into a four-character key and an optional maximum length. Names with no
 * key for that version are skipped. The constructor seeds the header entries, and the AddOrSet and
 * Add methods append patient, report and audiometry entries. Save must come last, because it
 * appends the end entry and then replaces the file-size placeholder with a length computed from
 * every entry, its own line included.
 */
namespace DRATELIO.Integration.Gdt
{
    using DRATELIO.DataManagement.Interface;
    using DRATELIO.SybeNo.Class;
    using DRATELIO.Common.TestData.Audiometry;
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Text;

    /// <summary>
    /// GdtFile creates an Gdt-File. 
    /// </summary>
    public class GdtFile
    {
        /// <summary>
        /// Entries in output order. The nullable int is the maximum value length per line taken
        /// from the key's attribute; null means the value is never split.
        /// </summary>
        private readonly List<(string, string, int?)> m_properties;
        private readonly Version m_version;
        /// <summary>
        /// Stays CP1252 unless the constructor's format string parses to another member.
        /// </summary>
        private readonly GdtFileFormatEnum m_format = GdtFileFormatEnum.CP1252;

        /// <summary>
        /// Code pages 437 and 1252 can only be obtained through Encoding.GetEncoding on .NET Core
        /// and later once this provider is registered. The static constructor runs before any
        /// instance can need them.
        /// </summary>
        static GdtFile() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        public GdtFile(Version gdtVersion, string format)
        {
            m_properties = new List<(string, string, int?)>();
            m_version = gdtVersion;

            // Parsing ignores case and also accepts numeric strings, so "2" selects CP437. Null or
            // unknown text keeps CP1252.
            if (Enum.TryParse(format, true, out GdtFileFormatEnum f))
            {
                m_format = f;
            }

            // The order of these calls is the order the lines are written. FileSize starts as a
            // five-character placeholder so Save can count its line before replacing the value.
            AddOrSetData("RecordType", "6310",false);
            AddOrSetData("FileSize", "00000", false);
            AddOrSetData("Version", gdtVersion);
            AddOrSetData("Sender", "Sessions", false);
            AddOrSetData("Company", ApplicationInfo.ShortCompanyName, false);
            AddOrSetData("Software", ApplicationInfo.ProductName, false);
            AddOrSetData("SoftwareVersion", ApplicationInfo.SoftwareVersion, false);
            // The enum's numeric value is written, so CP1252 becomes "3".
            AddOrSetData("Format", $"{(int)m_format}", false);
        }

        public void AddOrSetPatientData(SELDAVEX.Common.DatabaseInterface.IPatient patient)
        {
            // Null or empty patient fields are dropped by AddOrSetData, so their lines are simply
            // left out of the file.
            AddOrSetData("PatientNumber", patient.SocialSecurityNumber, false);
            AddOrSetData("LastName", patient.LastName, false);
            AddOrSetData("FirstName", patient.FirstName, false);
            // Routed through the DateTime overload, which formats the date with the version's date
            // pattern.
            AddOrSetData("DateOfBirth", patient.BirthDate);
        }

        public void AddOrSetPdfReportInfo(string pdfReportPath)
        {
            AddOrSetData("HasFile", "000001", false);
            AddOrSetData("FileFormat", "PDF", false);
            AddOrSetData("FileContent", "Datei: " + pdfReportPath, false);
            AddOrSetData("FilePath", pdfReportPath, false);
        }

        public void AddAudiometrieMeasurements(Tone[] tones, bool hasAutomaticToneAudiometry = false)
        {
            // Each call appends four more entries, because these keys may repeat. The description
            // is built from the first tone only, so an empty array makes First throw
            // InvalidOperationException.
            AddData("TestIdent", "DRATELIO");
            AddData("TestDescription", $"Audiometrie {tones.First().ToGdtConductionType()}{tones.First().ToGdtConductionTypeSuffix(hasAutomaticToneAudiometry)}");
            AddData("Units", "Seite, Wandler, Signal, Hz, dB, MaskdB");
            AddData("DataStream", GetDataStream(tones));
        }

        private string GetDataStream(IEnumerable<Tone> tones)
        {
            // Each threshold adds a group "(ear,conduction,T or N,frequency,intensity,masked),".
            // "T" is written when the status is NotHeard and "N" otherwise, and a missing masked
            // intensity is written as -20; frequency 1000 and intensity 30 without masking end in
            // ",1000,30,-20),".
            string stream = "";

            foreach (Tone tone in tones)
            {
                foreach (var threshold in tone.Thresholds)
                {
                    stream += "(" + tone.EarSide.ToGdtEarSide() + "," +
                                     $"{tone.ToGdtConductionType()}," +
                                     (threshold.Status == Common.TestData.Enums.ToneAudiometryStatus.NotHeard ? "T" : "N") + "," +
                                     $"{threshold.Frequency}," +
                                     $"{threshold.Intensity}," +
                                     $"{threshold.IntensityMasked ?? -20})" + ",";
                }
            }

            // Drops the comma after the last group. When there are no thresholds the stream stays
            // empty.
            return stream.Length > 1 ? stream.Substring(0, stream.Length - 1) : stream;
        }

        public void AddOrSetData(string propertyName, DateTime data)
        {
            // If the version defines no date pattern, the format is null and DateTime.ToString
            // falls back to its general format.
            string dateTimeFormat = GetDateTimeFormat(propertyName);
            string dataValue = data.ToString(dateTimeFormat, CultureInfo.InvariantCulture);

            AddOrSetData(propertyName, dataValue, false);
        }

        public void AddOrSetData(string propertyName, Version data)
        {
            // The major number is padded on the left and the minor on the right to two digits, so
            // 2.1 becomes "02.10" and 3.0 becomes "03.00". GdtParser strips the extra trailing
            // zero when it reads the file back.
            string left = data.Major.ToString().PadLeft(2, '0');
            string right = data.Minor.ToString().PadRight(2, '0');
            string dataValue = $"{left}.{right}";

            AddOrSetData(propertyName, dataValue, false);
        }

        public void AddOrSetData(string propertyName, string data, bool writeIfDataIsNull = false)
        {
            // Null or empty values are dropped unless writeIfDataIsNull is true. Property names
            // without a key for this version are also dropped, without an error.
            if (string.IsNullOrEmpty(data) && writeIfDataIsNull == false) return;

            var (key, maxLength) = GetPropertyInformation(propertyName);
            if (string.IsNullOrEmpty(key)) return;

            // Keys that may repeat must go through AddData, so that setting one entry cannot
            // replace its siblings with the same key.
            if (DoesKeyAllowMultiple(key))
            {
                throw new InvalidOperationException($"{propertyName} with {key} key may occur multiple times. Use {nameof(AddData)}() instead.");
            }

            m_properties.AddOrReplace((key, data, maxLength));
        }

        public void AddData(string propertyName, string data)
        {
            var (key, maxLength) = GetPropertyInformation(propertyName);
            if (string.IsNullOrEmpty(key)) return;
            // The converse rule: only keys listed as repeatable may be appended, which keeps
            // single keys from being written twice.
            if (DoesKeyAllowMultiple(key) == false)
            {
                throw new InvalidOperationException($"{propertyName} with {key} key can just occur one times. Use {nameof(AddOrSetData)}() instead.");
            }

            m_properties.Add((key, data, maxLength));
        }

        public bool Save(string path)
        {
            // The end entry is added before the length is computed so that its line is counted.
            // FileSize is replaced rather than added, so its placeholder line stays in the count.
            AddOrSetData("EndCommand", "6310", false);
            AddOrSetData("FileSize", GetFileLength(), false);

            // ASCII, code page 437 and code page 1252 are single-byte encodings, so the character
            // count from GetFileLength equals the byte count for characters they can represent.
            File.WriteAllText(path, GetFileContent(), GetFileEncoding());

            // Returns true whenever it gets here; a failed write surfaces as an exception from
            // File.WriteAllText.
            return true;
        }

        private Encoding GetFileEncoding()
        {
            return m_format switch
            {
                GdtFileFormatEnum.ASCII => Encoding.ASCII,
                GdtFileFormatEnum.CP437 => Encoding.GetEncoding(437),
                _ => Encoding.GetEncoding(1252),
            };
        }

        private string GetDateTimeFormat(string propertyName)
        {
            return typeof(XGdt)
                .GetAttribute<GdtDateTimeFormatAttribute>(m_version, propertyName)?
                .DateTimeFormat;
        }

        private string GetFileLength()
        {
            var totalLength = 0;

            // Each written line costs its value length plus 9, the same overhead AppendLine puts
            // into its length prefix. A value over its maximum is counted per chunk: 2500
            // characters with a maximum of 999 make 3 chunks, giving 2500 + 27.
            foreach ((string key, string data, int? maxLength) in m_properties)
            {
                if (maxLength != null && data.Length > maxLength.Value)
                {
                    var numberOfItems = (int)Math.Ceiling((double)data.Length / (double)maxLength.Value);
                    totalLength += data.Length + (numberOfItems * 9);
                }
                else
                {
                    totalLength += data.Length + 9;
                }
            }

            var totalLengthFormat = 5;
            // For version 3.0 and later the size is padded to seven digits, but the placeholder
            // counted above has only five characters, so 2 is added for the longer final value.
            if (m_version >= new Version(3, 0))
            {
                totalLengthFormat = 7;
                totalLength += 2;
            }

            // PadLeft never truncates, so a total wider than the field is written in full.
            return totalLength.ToString().PadLeft(totalLengthFormat, '0');
        }

        private string GetFileContent()
        {
            StringBuilder stringBuilder = new StringBuilder();

            foreach ((string key, string data, int? maxLength) in m_properties)
            {
                // An over-long value becomes several consecutive lines that share the same key.
                if (maxLength != null && data.Length > maxLength.Value)
                {
                    foreach (string chunk in ToChunks(data, maxLength.Value))
                    {
                        AppendLine(stringBuilder, key, chunk);
                    }
                }
                else
                {
                    AppendLine(stringBuilder, key, data);
                }
            }

            return stringBuilder.ToString();
        }

        private static void AppendLine(StringBuilder stringBuilder, string key, string value)
        {
            var keyValue = key;
            var dataValue = value;
            // The prefix is the value length plus 9, padded to three digits: a 5-character value
            // gives "014".
            var lengthValue = $"{dataValue.Length + 9}".PadLeft(3, '0');
            stringBuilder.AppendLine(lengthValue + keyValue + dataValue);
        }

        private static IEnumerable<string> ToChunks(string value, int maxLength)
        {
            // Takes ceil(length / maxLength) slices, and the last slice holds the remainder: 2500
            // characters with a maximum of 999 give 999, 999 and 502.
            return Enumerable.Range(0, (int)Math.Ceiling((double)value.Length / (double)maxLength))
                .Select(i => new string(value.Skip(i * maxLength).Take(maxLength).ToArray()));
        }

        private (string Key, int? MaxLength) GetPropertyInformation(string propertyName)
        {
            // A missing attribute yields a null key, which the callers treat as "skip this
            // property".
            return (GetPropertyKeyAttribute(propertyName)?.Key, GetPropertyKeyAttribute(propertyName)?.MaxLength);
        }

        private GdtPropertyKeyAttribute GetPropertyKeyAttribute(string propertyName)
        {
            return typeof(XGdt).GetAttribute<GdtPropertyKeyAttribute>(m_version, propertyName);
        }

        private bool DoesKeyAllowMultiple(string propertyKey)
        {
            var trueIsAllowed = true;
            // Reads the repeatable keys for the current version. If there is no such attribute or
            // list, allowedKeys is null, the comparison is false, and the key counts as single.
            var allowedKeys = typeof(XGdt)
                .GetGlobalAttribute<GdtMultipleAllowedKeys>(m_version)?
                .Keys?.Contains(propertyKey);

            return trueIsAllowed == allowedKeys;
        }
    }
}
