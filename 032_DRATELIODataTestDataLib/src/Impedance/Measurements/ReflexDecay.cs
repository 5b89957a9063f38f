/*
 * Stores one reflex decay measurement: stimulus settings, pressure, marker, the computed decay,
 * outcome status and the recorded X/Y curve.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Impedance.Measurements
{
    public class ReflexDecay
    {
        /// <summary>
        /// Starts at 12 unless a value is assigned.
        /// </summary>
        public double Duration { get; set; } = 12;
        
        /// <summary>
        /// Nullable, so a missing decay value can be stored as null.
        /// </summary>
        public double? Decay { get; set; }

        public EarSide EarSide { get; set; }

        public int Frequency { get; set; }

        public bool IsReversed { get; set; }

        public double Level { get; set; }

        public string DratelioDBIDMessen { get; set; }

        public int Marker { get; set; }

        public ReflexMode Mode { get; set; }

        public int NumberOfPoints { get; set; }

        public double Pressure { get; set; }

        public string Sensitivity { get; set; }

        public bool? ShowEarSidesInterchanged { get; set; }

        /// <summary>
        /// When Status is null it is omitted from the XML.
        /// </summary>
        [XmlElement, DefaultValue(null)]
        public MeasurementStatus? Status { get; set; }

        public StimulusType StimulusType { get; set; }

        public double[] XAxisData { get; set; }

        public double[] YAxisData { get; set; }
    }
}
