/*
 * Holds one Patient element of the export: NOAH identifiers, first and last name, birth date, a
 * user id and the patient's actions. NoahSerializer fills it from an IPatient and adds the actions
 * converted from one session. XmlSerializer writes each property as an element in the
 * PatientExport namespace.
 */
using System;
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Export
{
    [XmlRoot(ElementName = "Patient", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
    public class Patient
    {
        [XmlElement(ElementName = "NOAHPatientId", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public int NOAHPatientId { get; set; }

        [XmlElement(ElementName = "NOAHPatientGUID", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public Guid NOAHPatientGUID { get; set; }

        [XmlElement(ElementName = "NOAHPatientNumber", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public string NOAHPatientNumber { get; set; }

        [XmlElement(ElementName = "FirstName", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public string FirstName { get; set; }

        [XmlElement(ElementName = "LastName", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public string LastName { get; set; }

        /// <summary>
        /// Kept as a string so that NoahSerializer controls the yyyy-MM-dd format and can leave it
        /// null to omit the element.
        /// </summary>
        [XmlElement(ElementName = "DateofBirth", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public string DateofBirth { get; set; }

        /// <summary>
        /// Starts as an empty string and NoahSerializer does not set it, so it is written as an
        /// empty UserId element.
        /// </summary>
        [XmlElement(ElementName = "UserId", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public string UserId { get; set; } = string.Empty;

        /// <summary>
        /// Starts non-null, so NoahSerializer can append actions right away.
        /// </summary>
        [XmlElement(ElementName = "Actions", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public Actions Actions { get; set; } = new Actions();
    }
}
