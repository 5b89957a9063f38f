/*
 * Describes one otoacoustic emission run: its type, ear, stimulus targets, protocol settings,
 * per-frequency results and outcome. OaeMeasurements reads Type, EarSide, ProtocolType,
 * IsProtocolModified and Result from every entry to build its summaries.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Oae
{
    public class OtoacousticEmission
    {
        public OaeSimpleType Type { get; set; }
        
        [XmlElement, DefaultValue(null)]
        public int? TargetSoundPressureLevel1 { get; set; }
        [XmlElement, DefaultValue(null)]
        public int? TargetSoundPressureLevel2 { get; set; }
        
        public int Peak { get; set; }
        public int Duration { get; set; }
        public double AveragingTime { get; set; }
        public EarSide EarSide { get; set; }
        
        /// <summary>
        /// A null Result is omitted from XML and never counts as Pass when results are combined.
        /// </summary>
        [XmlElement, DefaultValue(null)]
        public MeasurementStatus? Result { get; set; }
        
        public int RecordVersion { get; set; }
        
        [XmlElement, DefaultValue(null)]
        public int? MinPassSetting { get; set; }
        
        public int PassSignalToNoiseRatio { get; set; }
        public int NumberFrequencies { get; set; }
        public OaeProtocolType ProtocolType { get; set; }
        public bool IsProtocolModified { get; set; }
        public bool AutoStop { get; set; }
        public bool ReverseFrequency { get; set; }
        public int PassFrequency { get; set; }
        /// <summary>
        /// Each element holds the readings taken at one frequency.
        /// </summary>
        public Frequency[] Frequencies { get; set; }
        public InstrumentGraphType InstrumentGraphType { get; set; }
        public int DratelioTableId { get; set; }
    }
}
