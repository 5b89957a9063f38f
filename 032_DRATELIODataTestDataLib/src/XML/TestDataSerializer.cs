/*
 * Converts objects of type T to XML text and back through one XmlSerializer built for T in the
 * constructor. The writing path serializes into an in-memory UTF-8 stream and reads the stream
 * back as a string. It then removes nil markers and strips empty elements before returning the
 * text. The reading path turns the string into UTF-8 bytes and deserializes them. Input that is
 * empty or fails is logged and yields an empty string or default(T) rather than an exception.
 */
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.SybeNo.Interface;
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DRATELIO.Data.TestDataLib.XML
{
    internal class TestDataSerializer<T> where T : ITestData
    {
        internal TestDataSerializer(ILogger logger)
        {
            XmlSerializer = new XmlSerializer(typeof(T));
            Logger = logger;
        }

        private XmlSerializer XmlSerializer { get; }
        private ILogger Logger { get; }


        public string TestDataToXmlString(T testData)
        {
            if (!Serialize(testData, out var xmlString))
                return string.Empty;

            return RemoveEmptyNodes(xmlString);
        }

        private bool Serialize(object data, out string xmlString)
        {
            xmlString = string.Empty;

            try
            {
                using (var memoryStream = new MemoryStream())
                using (var textWriter = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    XmlSerializer.Serialize(textWriter, data);
                    // The serializer leaves the stream position at the end, so the stream is
                    // rewound before reading; without this, ReadToEnd would return nothing.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    using (var streamReader = new StreamReader(memoryStream))
                    {
                        xmlString = new StringBuilder(streamReader.ReadToEnd()).ToString();
                        streamReader.BaseStream.Flush();
                        streamReader.Close();
                    }
                    textWriter.Flush();
                    textWriter.Close();
                    memoryStream.Flush();
                    memoryStream.Close();
                }

                return true;
            }
            catch (Exception ex)
            {
                // Callers get false here, and TestDataToXmlString turns that into an empty string.
                Logger?.LogError(GetType(), $"Failed to serialize type {typeof(T)}.", ex);
                return false;
            }
        }

        private static string RemoveEmptyNodes(string xmlString)
        {
            var xmlWithoutNils = new StringBuilder(xmlString);
            // Nil elements are written self-closing, so once the attribute text is removed they
            // are empty and the pruning step below drops them. The xsi namespace declaration on
            // the root stays.
            xmlWithoutNils.Replace("xsi:nil=\"true\"", "");
            var xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(xmlWithoutNils.ToString());
            var xDocument = XDocument.Parse(xmlDocument.OuterXml);
            // Value joins all descendant text, so a parent whose children hold no text is removed
            // whole. For example, in <A><B/></A> both A and B go. Elements with attributes but no
            // text are removed too. The root is never removed, because Descendants excludes it.
            xDocument.Descendants().Where(e => e.IsEmpty || string.IsNullOrEmpty(e.Value)).Remove();
            return xDocument.ToString();
        }

        public T XmlStringToTestData(string xmlTestData)
        {
            // Whitespace-only input passes this check and fails in Deserialize, where it is logged
            // as an error.
            if (string.IsNullOrEmpty(xmlTestData))
            {
                Logger?.LogWarning(GetType(), "XmlStringToTestData -> xmlTestData is null or empty");
                return default;
            }

            using (MemoryStream memoryStream = new MemoryStream(Encoding.UTF8.GetBytes(xmlTestData)))
            {
                memoryStream.Seek(0, SeekOrigin.Begin);
                return Deserialize(memoryStream);
            }
        }

        private T Deserialize(MemoryStream data)
        {
            try
            {
                // Any exception is logged, and default(T) is returned, which is null when T is a
                // reference type.
                return (T)XmlSerializer.Deserialize(data);
            }
            catch (Exception ex)
            {
                Logger?.LogError(GetType(), $"Failed to deserialize type {typeof(T)}.", ex);
                return default;
            }
        }
    }
}
