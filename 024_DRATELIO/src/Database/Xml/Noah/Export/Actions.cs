/*
 * Wraps a patient's list of Action items, which starts empty. Because the list uses XmlElement
 * rather than XmlArray, each entry is written as a repeated Action element directly inside
 * Actions.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Export
{
    [XmlRoot(ElementName = "Actions", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
    public class Actions
    {
        [XmlElement(ElementName = "Action", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
        public List<Action> Action { get; set; } = new List<Action>();
    }


}
