/*
 * Builds byte arrays holding an XML document whose root element is named by the caller and carries
 * a Guid attribute, with each non-null parameter serialized beneath it. Create and CreateReply
 * reject an empty root name, then Serialize prepares the shared writer settings, calls
 * SerializeToMemorySteam and copies the stream into an array. If serialization runs out of memory,
 * it is repeated without parameters, so the receiver still gets the root name and Guid.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using log4net;

namespace Dratelio.Common.Communication
{
    /// <summary>
    /// A utility static class that is created to help the sender to pack the data into the package,
    /// which is to be parsed by the receiver.
    /// </summary>
    public static class AppLibPacket
    {
        private static readonly ILog log = LogManager.GetLogger(typeof(AppLibPacket));

        /// <summary>
        /// Stays null until InitializeXmlWriterSettings first runs; SerializeToMemorySteam reads
        /// it, so Serialize must initialize before writing.
        /// </summary>
        private static XmlWriterSettings xmlWriterSettings = null;

        private static XmlSerializerNamespaces XmlSerializerNamespaces = null;  

        private static void InitializeXmlWriterSettings()
        {
            if (xmlWriterSettings == null)
            {
                xmlWriterSettings = new XmlWriterSettings();
                xmlWriterSettings.Encoding = Encoding.UTF8;
                xmlWriterSettings.Indent = true;
                xmlWriterSettings.IndentChars = "\t";
                xmlWriterSettings.NewLineHandling = NewLineHandling.None;
                xmlWriterSettings.NewLineChars = "\n";

                XmlSerializerNamespaces = new XmlSerializerNamespaces();
                // Mapping the empty prefix to the empty namespace keeps XmlSerializer from adding
                // its default xsi and xsd namespace declarations to each parameter element.
                XmlSerializerNamespaces.Add("", "");
            }
        }

        private static byte[] Serialize(string rootName, Guid rootGuid, object[] parameters, bool isReply)
        {
            InitializeXmlWriterSettings();

            byte[] dataPacked = null;
            MemoryStream memoryStream = null;

            try
            {
                memoryStream = SerializeToMemorySteam(rootName, rootGuid, parameters, isReply);
            }
            catch (OutOfMemoryException)
            {
                log.Error("Ran out of memory while serializing " + rootName);
                // The retry passes null parameters, so only the root element and its Guid
                // attribute are written; if this call also throws, the exception leaves the method
                // after the finally block runs.
                memoryStream = SerializeToMemorySteam(rootName, rootGuid, null, isReply);
            }
            finally
            {
                // The stream is null here only when both attempts threw, in which case nothing is
                // returned because the exception propagates.
                if (memoryStream != null)
                {
                    dataPacked = memoryStream.ToArray();
                    memoryStream.Close();
                }
            }

            return dataPacked;
        }

        private static MemoryStream SerializeToMemorySteam(string rootName, Guid rootGuid, object[] parameters, bool isReply)
        {
            //MemoryStream contains the resulted array of bytes after serialization
            MemoryStream memoryStream = new MemoryStream();

            //XmlWriter format the output string from serialization
            using (XmlWriter xmlWriter = XmlWriter.Create(memoryStream, xmlWriterSettings))
            {
                //header where the method name goes to
                xmlWriter.WriteStartElement(rootName);
                xmlWriter.WriteAttributeString("Guid", rootGuid.ToString());

                //each parameter for the header is serialized
                if (parameters != null)
                {
                    foreach (object obj in parameters)
                    {
                        if (obj != null)
                        {
                            // The serializer is built from the runtime type, so each parameter is
                            // written with the element name and members of its actual class rather
                            // than of object.
                            XmlSerializer xmlSerializer = new XmlSerializer(obj.GetType());
                            xmlSerializer.Serialize(xmlWriter, obj, XmlSerializerNamespaces);
                        }
                        else if (!isReply)
                        {
                            log.Error("A parameter is null. The server might not find or call the right method.");
                        }
                    }
                }

                xmlWriter.WriteEndElement();
                xmlWriter.Flush();
            }

            memoryStream.Seek(0, SeekOrigin.Begin);

            return memoryStream;
        }

        public static byte[] Create(string rootName, object[] parameters)
        {
            // Every call gets a new Guid; callers that need a known identifier use the
            // three-argument overload.
            return Create(rootName, Guid.NewGuid(), parameters);
        }

        public static byte[] Create(string rootName, Guid rootGuid, object[] parameters)
        {
            // A null or empty name yields null instead of a packet, since the root element needs a
            // name.
            if (string.IsNullOrEmpty(rootName))
            {
                return null;
            }

            return Serialize(rootName, rootGuid, parameters, false);
        }

        public static byte[] CreateReply(string rootName, Guid rootGuid, object[] parameters)
        {
            if (string.IsNullOrEmpty(rootName))
            {
                return null;
            }

            // Identical to Create except isReply is true, which suppresses the null-parameter log.
            return Serialize(rootName, rootGuid, parameters, true);
        }
    }
}
