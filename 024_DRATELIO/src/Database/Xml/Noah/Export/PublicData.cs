/*
 * Carries the measurement payload of one Action. NoahSerializer sets only one of the two
 * properties, and the one left null is omitted from the XML. Each measurement is written in its
 * own namespace rather than the export namespace.
 */
using DRATELIO.Database.Xml.Noah.Measurements;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Export
{
    [XmlRoot(ElementName = "PublicData", Namespace = "http://www.himsa.com/Measurement/PatientExport.xsd")]
    public class PublicData
    {
        [XmlElement(ElementName = "AcousticImpedanceCompleteMeasurement", Namespace = "http://www.himsa.com/Measurement/Impedance")]
        public AcousticImpedanceCompleteMeasurement AcousticImpedanceCompleteMeasurement { get; set; }

        [XmlElement(ElementName = "HIMSAAudiometricStandard", Namespace = "http://www.himsa.com/Measurement/Audiogram")]
        public HIMSAAudiometricStandard HIMSAAudiometricStandard { get; set; }
    }
}
