/*
 * Forms the root NOAH_Patients_Export element, which NoahSerializer fills with Patient entries and
 * then turns into an XML string. It declares the xsi and pt namespace prefixes for the output. It
 * also writes an xsi:noNamespaceSchemaLocation attribute that names PatientExport.xsd.
 */
using System.Collections.Generic;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Export
{
    [XmlRoot(ElementName = "NOAH_Patients_Export", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
    public  class ExportPatients
    {
        private XmlSerializerNamespaces m_xmlns;

        [XmlNamespaceDeclarations]
        public XmlSerializerNamespaces Xmlns
        {
            get
            {
                // The prefixes are built lazily on the first read, so a value assigned through the
                // setter replaces both of them entirely.
                if (m_xmlns == null)
                {
                    m_xmlns = new XmlSerializerNamespaces();
                    m_xmlns.Add("xsi", XmlSchema.InstanceNamespace);
                    m_xmlns.Add("pt", "http://www.himsa.com/Measurement/PatientExport.xsd");
                }
                return m_xmlns;
            }
            set => m_xmlns = value;
        }

        [XmlAttribute("noNamespaceSchemaLocation", Namespace = XmlSchema.InstanceNamespace)]
        public string NoNamespaceSchemaLocation { get; set; } = "PatientExport.xsd";

        [XmlElement(ElementName = "Patient", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public List<Patient> Patients { get; set; } = new List<Patient>();
    }
}
