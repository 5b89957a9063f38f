/*
 * Holds the values recorded at one test frequency of an emission measurement; Value is written as
 * an XML attribute and the rest as elements.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Oae
{
    public class Frequency
    {
        /// <summary>
        /// With DefaultValue(null), the XML serializer leaves these nullable elements out whenever
        /// they hold null.
        /// </summary>
        [XmlElement, DefaultValue(null)]
        public int? SoundPressureLevel1 { get; set; }
        [XmlElement, DefaultValue(null)]
        public int? SoundPressureLevel2 { get; set; }
        
        public double NoiseFloor { get; set; }
        public double DistortionProduct { get; set; }
        public int NumberOfBlockAcceptedPercent { get; set; }
        public double SignalToNoiseRatio { get; set; }
        [XmlElement, DefaultValue(null)]
        public MeasurementStatus? Status { get; set; }
        [XmlAttribute]
        public double Value { get; set; }
    }
}
