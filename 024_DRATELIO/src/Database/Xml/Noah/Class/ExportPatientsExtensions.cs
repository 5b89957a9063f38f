/*
 * Converts an ExportPatients object to indented XML text with UTF-8 encoding settings. One shared
 * XmlSerializer is built lazily on first use. Serialization writes into an in-memory stream, which
 * is then rewound and read back as a string. Any exception is logged, and the method then returns
 * null instead of throwing.
 */
namespace DRATELIO.Database.Xml.Noah.Class
{
    using DRATELIO.Database.Xml.Noah.Export;
    using DRATELIO.SybeNo.Class;
    using System;
    using System.IO;
    using System.Xml;
    using System.Xml.Serialization;
    using Logger = DRATELIO.Common.Logging.Logger;

    public static class ExportPatientsExtensions
    {
        private static XmlSerializer m_serializer;

        /// <summary>
        /// The XmlSerializer is created on the first access and reused afterwards, so the cost of
        /// building it for ExportPatients is paid only once per process.
        /// </summary>
        internal static XmlSerializer Serializer => m_serializer ?? (m_serializer = new XmlSerializer(typeof(ExportPatients)));

        public static string ToXmlString(this ExportPatients exportPatients)
        {
            string returnString = null;

            try
            {
                using var stream = new MemoryStream();
                using var reader = new StreamReader(stream);

                using (var writer = XmlWriter.Create(stream, new XmlWriterSettings { Encoding = System.Text.Encoding.UTF8, Indent = true }))
                {
                    Serializer.Serialize(writer, exportPatients);

                    // The writer leaves the stream position at its end, so the reader must seek
                    // back to zero or ReadToEnd would return an empty string.
                    reader.BaseStream.Seek(0, SeekOrigin.Begin);
                    returnString = reader.ReadToEnd();
                }
            }
            catch (Exception ex)
            {
                // After logging, returnString is still null, so callers must handle a null result
                // when serialization fails.
                MessageLogger.Instance.LogError(
                   typeof(ExportPatientsExtensions), "Failed serialize session data.", ex);
            }

            return returnString;
        }
    }
}
