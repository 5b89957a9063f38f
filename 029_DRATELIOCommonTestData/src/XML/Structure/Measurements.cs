/*
 * Acts as the abstract XML root for measurement sets, and XmlInclude lets the serializer handle
 * the five listed subclasses through this base type. CreateDate travels as a string, formatted
 * with a template on write and parsed with DateTimeOffset.Parse on read.
 */
using System;
using System.Xml.Serialization;

using DRATELIO.Common.TestData.Interface;

namespace DRATELIO.Common.TestData.XML.Structure
{
    [XmlRoot("Measurements", Namespace = "", IsNullable = false)]
    [XmlInclude(typeof(AudiometryMeasurements))]
    [XmlInclude(typeof(LaermMeasurements))]
    [XmlInclude(typeof(ImpedanceMeasurements))]
    [XmlInclude(typeof(OaeMeasurements))]
    [XmlInclude(typeof(AbrMeasurements))]
    [Serializable]
    public abstract class Measurements
    {
        [XmlIgnore]
        public DateTimeOffset CreateDate { get; set; }

        [XmlElement("CreateDate")]
        public string SerializedCreateDate
        {
            get => CreateDate.ToString(LocalizationConstants.TemplateDateFormatted);
            set => CreateDate = DateTimeOffset.Parse(value);
        }
    }
}
