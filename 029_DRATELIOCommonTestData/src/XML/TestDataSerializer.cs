/*
 * Converts test data of one type to and from XML with XmlSerializer. Writing serializes to a UTF-8
 * string, removes elements without content except those in a configured name list, and returns the
 * ToSignedXml text of the resulting document. Reading deserializes the string, checks the
 * document's signature, and calls HandleUnsignedInformation on the data when the check fails.
 * Serialization and deserialization errors are logged and turned into an empty string or a default
 * value instead of exceptions.
 */
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace DRATELIO.Common.TestData.XML
{
    internal class TestDataSerializer<T> where T : ITestData
    {
        internal TestDataSerializer(ILogger logger, IEnumerable<string> emptyNodesToSerialize = null)
        {
            // One serializer per instance, built for T and reused by every call.
            XmlSerializer = new XmlSerializer(typeof(T));
            Logger = logger;
            // A null list means no element names are exempt from removal.
            EmptyNodesToSerialize = emptyNodesToSerialize ?? Enumerable.Empty<string>();
        }

        private XmlSerializer XmlSerializer { get; }
        private ILogger Logger { get; }

        private IEnumerable<string> EmptyNodesToSerialize { get; }

        public string TestDataToXmlString(T testData)
        {
            // A failed serialization yields an empty string rather than an unsigned or partial
            // document.
            if (!Serialize(testData, out string serializedData))
                return string.Empty;

            return XmlDocumentFactory.Create(RemoveEmptyNodes(serializedData)).ToSignedXml();
        }

        private bool Serialize(object data, out string xmlString)
        {
            xmlString = string.Empty;

            try
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (XmlTextWriter writer = new XmlTextWriter(stream, System.Text.Encoding.UTF8))
                    {
                        XmlSerializer.Serialize(writer, data);

                        // Rewinds the stream so the reader starts at the beginning of the bytes
                        // just written.
                        stream.Seek(0, SeekOrigin.Begin);

                        using (StreamReader reader = new StreamReader(stream))
                        {
                            xmlString = new System.Text.StringBuilder(reader.ReadToEnd()).ToString();

                            reader.BaseStream.Flush();
                            reader.Close();
                        }

                        writer.Flush();
                        writer.Close();
                        stream.Flush();
                        stream.Close();
                    }
                }
            }
            catch (Exception e)
            {
                // Logger may be null, in which case the failure passes silently.
                Logger?.LogError(GetType(), $"Serialize fails with generic type {typeof(T)}", e);
                return false;
            }

            return true;
        }

        private string RemoveEmptyNodes(string xmlString)
        {
            System.Text.StringBuilder namespaceStringBuilder = new System.Text.StringBuilder(xmlString);
            namespaceStringBuilder.Replace("<InformationStatus", "<InformationStatus");

            XDocument xDoc = XDocument.Parse(XmlDocumentFactory.Create(xmlString).OuterXml);
            // Value concatenates all descendant text, so an element with attributes but no text is
            // removed, and so is a parent whose children hold no text: in <A><B/></A> both A and B
            // go unless their names are listed.
            xDoc.Descendants().Where(e => (e.IsEmpty || string.IsNullOrEmpty(e.Value)) && !EmptyNodesToSerialize.Contains(e.Name.LocalName)).Remove();

            return xDoc.ToString();
        }

        private T XmlStringToTestData(string xmlTestData)
        {
            // Null or empty input returns default with a warning instead of throwing.
            if (string.IsNullOrEmpty(xmlTestData))
            {
                Logger?.LogWarning(GetType(), $"No XML content to deserialize.");
                return default;
            }

            T testData;
            using (MemoryStream memStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(xmlTestData)))
            {
                memStream.Seek(0, SeekOrigin.Begin);
                testData = Deserialize(memStream);
            }

            return testData;
        }

        public T XmlStringToTestData(string xmlTestData, out bool hasValidSignature)
        {
            XmlDocument xmlDocument = XmlDocumentFactory.Create(xmlTestData);

            T testData = XmlStringToTestData(xmlTestData);

            // The signature is checked on a document parsed from the same input, whether or not
            // deserialization succeeded. The ?. call skips a null result.
            hasValidSignature = xmlDocument.HasValidSignature();
            if (!hasValidSignature)
                testData?.HandleUnsignedInformation();

            return testData;
        }

        private T Deserialize(MemoryStream data)
        {
            try
            {
                // Any deserialization error is logged and gives default, which is null for
                // reference types.
                return (T)XmlSerializer.Deserialize(data);
            }
            catch (Exception e)
            {
                Logger?.LogError(GetType(), $"Deserialize fails with generic type {typeof(T)}", e);
                return default;
            }
        }
    }
}
