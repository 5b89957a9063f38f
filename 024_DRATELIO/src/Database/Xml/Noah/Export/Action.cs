/*
 * Describes one Action element of the patient export XML: what kind of data it holds, a
 * description, a creation timestamp, a last-modified timestamp and a PublicData payload.
 * NoahSerializer builds one Action for each converted measurement. XmlSerializer then writes each
 * property as a child element in the PatientExport namespace.
 */
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;
using System;
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Export
{
    [XmlRoot(ElementName = "Action", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
    public class Action
    {
        [XmlElement(ElementName = "TypeOfData", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public TypeTypeOfDataEnum TypeOfData { get; set; }

        [XmlElement(ElementName = "Description", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public string Description { get; set; }

        [XmlElement(ElementName = "ActionDate", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public DateTime ActionDate { get; set; }

        [XmlElement(ElementName = "LastModifiedDate", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public DateTime LastModifiedDate { get; set; }

        /// <summary>
        /// PublicData starts non-null, so the serializer can assign a measurement to it straight
        /// away without creating the container first.
        /// </summary>
        [XmlElement(ElementName = "PublicData", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public PublicData PublicData { get; set; } = new PublicData();
    }
}
