/*
 * Builds a GDT result file in memory as an ordered list of key/value records, then writes it to
 * disk. Callers name fields by GdtFile property names. The attributes on GdtFile, looked up for
 * the builder's version, turn each name into a four-character key and an optional length limit,
 * and names with no key for that version are dropped without error. The constructor seeds the
 * header records and the AddOrSet and Add methods fill in the data. Save must come last, because
 * it appends the closing record and replaces the size placeholder with the computed length before
 * encoding and writing the text.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRATELIO.Common.TestData.FileIntegration.Attributes;
using DRATELIO.Common.TestData.FileIntegration.Enums;
using DRATELIO.Common.TestData.FileIntegration.Extensions;
using DRATELIO.Common.TestData.FileIntegration.Models;

namespace DRATELIO.Common.TestData.FileIntegration
{
    public class GdtFileBuilder : IDisposable
    {
        /// <summary>
        /// Records in write order. Each holds the field key, its text value (never null) and the
        /// optional maximum length per line.
        /// </summary>
        private readonly List<(string key, string value, int? maxLength)> m_properties;
        private readonly Version m_version;
        /// <summary>
        /// Used both to pick the text encoding in Save and as the number written into the Format
        /// record.
        /// </summary>
        private readonly GdtFileFormatEnum m_format = GdtFileFormatEnum.CP1252;

        static GdtFileBuilder() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>
        /// An unavailable version falls back to Version21, and an unparseable format name leaves
        /// CP1252.
        /// </summary>
        public GdtFileBuilder(Version gdtVersion, string format, string shortCompanyName, string productName, string softwareVersion)
        {
            m_properties = new List<(string, string, int?)>();
            m_version = EnsureValidVersion(gdtVersion);

            // Parsing ignores case, so "ascii" and "ASCII" both select ASCII.
            if (Enum.TryParse(format, true, out GdtFileFormatEnum parsedFormat))
            {
                m_format = parsedFormat;
            }

            AddOrSetData(nameof(GdtFile.RecordType), "6310");
            // A five-character placeholder, so the size record already exists and is counted when
            // Save replaces it.
            AddOrSetData(nameof(GdtFile.FileSize), "00000");
            // Written from the argument as given, while key lookups use the version checked above.
            AddOrSetData(nameof(GdtFile.Version), gdtVersion);
            AddOrSetData(nameof(GdtFile.Sender), "Sessions");
            AddOrSetData(nameof(GdtFile.Company), shortCompanyName);
            AddOrSetData(nameof(GdtFile.Software), productName);
            AddOrSetData(nameof(GdtFile.SoftwareVersion), softwareVersion);
            AddOrSetData(nameof(GdtFile.Format), $"{(int)m_format}");
        }

        public void AddOrSetPatientData(IntegrationPatient patient)
        {
            AddOrSetData(nameof(GdtFile.PatientNumber), patient.Id);
            AddOrSetData(nameof(GdtFile.LastName), patient.LastName);
            AddOrSetData(nameof(GdtFile.FirstName), patient.FirstName);
            AddOrSetData(nameof(GdtFile.DateOfBirth), patient.DateOfBirth);
        }

        public void AddOrSetPdfReportInfo(string pdfReportPath)
        {
            AddOrSetData(nameof(GdtFile.FileFormat), "PDF");
            AddOrSetData(nameof(GdtFile.FileContent), $"Datei: {pdfReportPath}");
            AddOrSetData(nameof(GdtFile.FilePath), pdfReportPath);
        }

        /// <summary>
        /// The date pattern comes from the version's GdtDateTimeFormat attribute. With Version21's
        /// "ddMMyyyy", 5 March 1990 becomes "05031990". A null date writes nothing.
        /// </summary>
        public void AddOrSetData(string propertyName, DateTime? data)
        {
            var format = GetDateTimeFormat(propertyName);
            var value = data?.ToString(format);

            if (string.IsNullOrEmpty(value))
            {
                return;
            }

            AddOrSetData(propertyName, value);
        }

        public void AddOrSetData(string propertyName, DateTimeOffset? data)
        {
            // Only the DateTime part is used and the offset is dropped.
            AddOrSetData(propertyName, data?.DateTime);
        }

        /// <summary>
        /// Major is padded on the left and minor on the right to two digits, so 2.1 becomes "02.10"
        /// and 3.0 becomes "03.00".
        /// </summary>
        public void AddOrSetData(string propertyName, Version data)
        {
            var major = data.Major.ToString().PadLeft(2, '0');
            var minor = data.Minor.ToString().PadRight(2, '0');
            var value = $"{major}.{minor}";
            AddOrSetData(propertyName, value);
        }

        /// <summary>
        /// Empty or null data is skipped unless writeIfDataIsNull is set, in which case an empty
        /// value is stored. Keys allowed to repeat are rejected here and must go through AddData.
        /// </summary>
        public void AddOrSetData(string propertyName, string data, bool writeIfDataIsNull = false)
        {
            if (string.IsNullOrEmpty(data) && !writeIfDataIsNull)
            {
                return;
            }

            var (propertyKey, maxLength) = GetPropertyInformation(propertyName);

            if (string.IsNullOrEmpty(propertyKey))
            {
                return;
            }

            if (DoesKeyAllowMultiple(propertyKey))
            {
                throw new InvalidOperationException($"{propertyName} with {propertyKey} key may occur multiple times. Use AddData() instead.");
            }

            m_properties.AddOrReplace((propertyKey, data ?? string.Empty, maxLength));
        }

        /// <summary>
        /// Appends another record for a repeatable key without touching earlier ones. A null value
        /// is stored as empty, and names with no key are ignored.
        /// </summary>
        public void AddData(string propertyName, string data)
        {
            var (propertyKey, maxLength) = GetPropertyInformation(propertyName);

            if (string.IsNullOrEmpty(propertyKey))
            {
                return;
            }

            if (!DoesKeyAllowMultiple(propertyKey))
            {
                throw new InvalidOperationException($"{propertyName} with {propertyKey} key can just occur one times. Use AddOrSetData() instead.");
            }

            m_properties.Add((propertyKey, data ?? string.Empty, maxLength));
        }

        /// <summary>
        /// The end record is added before measuring, so it counts toward the size. The method
        /// always returns true, and write failures surface as exceptions from File.WriteAllText.
        /// </summary>
        public bool Save(string path)
        {
            AddOrSetData(nameof(GdtFile.EndCommand), "6310");
            AddOrSetData(nameof(GdtFile.FileSize), GetFileLength());

            System.IO.File.WriteAllText(path, GetFileContent(), GetFileEncoding());
            return true;
        }

        /// <summary>
        /// Code pages 437 and 1252 come from Encoding.GetEncoding, and any unlisted format falls
        /// back to 1252.
        /// </summary>
        private Encoding GetFileEncoding()
        {
            switch (m_format)
            {
                case GdtFileFormatEnum.ASCII:
                    return Encoding.ASCII;
                case GdtFileFormatEnum.CP437:
                    return Encoding.GetEncoding(437);
                case GdtFileFormatEnum.CP1252:
                default:
                    return Encoding.GetEncoding(1252);
            }
        }

        private string GetDateTimeFormat(string propertyName)
        {
            var dateAttribute = typeof(GdtFile).GetAttribute<GdtDateTimeFormatAttribute>(m_version, propertyName);

            return dateAttribute?.DateTimeFormat;
        }

        /// <summary>
        /// Each written line costs its value plus nine characters: three for the length prefix,
        /// four for the key and two for the CR LF that AppendLine writes on Windows. A value over
        /// its limit counts nine per chunk, so a 2000-character value with limit 999 counts 2000 +
        /// 3 × 9 = 2027.
        /// </summary>
        private string GetFileLength()
        {
            var fileLength = 0;

            foreach (var property in m_properties)
            {
                var value = property.value;
                var maxLength = property.maxLength;

                if (maxLength.HasValue && value.Length > maxLength.Value)
                {
                    fileLength += value.Length + (int)Math.Ceiling((double)value.Length / maxLength.Value) * 9;
                    continue;
                }

                fileLength += value.Length + 9;
            }

            // From 3.0 on, the size is padded to seven digits instead of five, so the two extra
            // digits of the size record itself are added to the total.
            var length = 5;

            if (m_version >= new Version(3, 0))
            {
                length = 7;
                fileLength += 2;
            }

            return fileLength.ToString().PadLeft(length, '0');
        }

        /// <summary>
        /// Values over their limit are split with ToChunks, and each piece becomes its own line
        /// under the same key, in list order.
        /// </summary>
        private string GetFileContent()
        {
            var stringBuilder = new StringBuilder();

            foreach (var property in m_properties)
            {
                var propertyKey = property.key;
                var propertyValue = property.value;
                var maxLength = property.maxLength;

                if (maxLength.HasValue && propertyValue.Length > maxLength.Value)
                {
                    foreach (var part in ToChunks(propertyValue, maxLength.Value))
                    {
                        AppendLine(stringBuilder, propertyKey, part);
                    }

                    continue;
                }

                AppendLine(stringBuilder, propertyKey, propertyValue);
            }

            return stringBuilder.ToString();
        }

        private static void AppendLine(StringBuilder stringBuilder, string key, string value)
        {
            var propertyKey = key;
            var propertyValue = value;
            // The prefix is the full line length with its nine overhead characters, zero-padded to
            // three digits, so the value "PDF" gives "012".
            var length = $"{propertyValue.Length + 9}".PadLeft(3, '0');
            stringBuilder.AppendLine(length + propertyKey + propertyValue);
        }

        /// <summary>
        /// Yields ceil(length / maxLength) pieces, with the last one shorter: 2000 characters with
        /// limit 999 give 999, 999 and 2.
        /// </summary>
        private static IEnumerable<string> ToChunks(string value, int maxLength)
        {
            return Enumerable.Range(0, (int)Math.Ceiling((double)value.Length / maxLength))
                             .Select(i => new string(value.Skip(i * maxLength).Take(maxLength).ToArray()));
        }

        private (string key, int? maxLength) GetPropertyInformation(string propertyName)
        {
            // Both parts are null when no key attribute exists for this version, and callers then
            // skip the field.
            return (GetPropertyKeyAttribute(propertyName)?.Key, GetPropertyKeyAttribute(propertyName)?.MaxLength);
        }

        private GdtPropertyKeyAttribute GetPropertyKeyAttribute(string propertyName)
        {
            return typeof(GdtFile).GetAttribute<GdtPropertyKeyAttribute>(m_version, propertyName);
        }

        private bool DoesKeyAllowMultiple(string propertyKey)
        {
            // True only when the class-level GdtMultipleAllowedKeys attribute for this version
            // lists the key.
            return typeof(GdtFile).GetGlobalAttribute<GdtMultipleAllowedKeys>(m_version)?.Keys?.Contains(propertyKey) == true;
        }

        /// <summary>
        /// Only empties the record list.
        /// </summary>
        public void Dispose()
        {
            m_properties.Clear();
        }

        private static Version EnsureValidVersion(Version version)
        {
            if (!GdtAttributeExtensions.AvailableVersions.Select(tuple => tuple.Version)
                                       .Contains(version))
            {
                return GdtAttributeExtensions.Version21;
            }

            return version;
        }
    }
}
