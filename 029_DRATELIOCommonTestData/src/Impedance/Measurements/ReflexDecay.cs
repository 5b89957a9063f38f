/*
 * Stores one reflex decay measurement: stimulus settings, ear side, status and X and Y data
 * arrays, plus a short text label.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Common.TestData.Impedance.Measurements
{
    public class ReflexDecay
    {
        public double? Decay { get; set; }
        public EarSide EarSide { get; set; }
        public double Duration { get; set; } = 12d;
        public int Frequency { get; set; }
        public bool IsReversed { get; set; }
        public double Level { get; set; }
        public string DratelioDBIDMessen { get; set; }
        public int Marker { get; set; }
        public ReflexMode Mode { get; set; }
        /// <summary>
        /// NumberOfPoints is separate from the arrays, and nothing here keeps it equal to their
        /// length.
        /// </summary>
        public int NumberOfPoints { get; set; }
        public double Pressure { get; set; }
        public string Sensitivity { get; set; }
        public bool? ShowEarSidesInterchanged { get; set; }
        [XmlElement]
        public MeasurementStatus? Status { get; set; }
        public StimulusType StimulusType { get; set; }
        public double[] XAxisData { get; set; }
        public double[] YAxisData { get; set; }

        /// <summary>
        /// A pure tone stimulus is labelled by its frequency and any other stimulus by its type
        /// name. The level text is appended in both cases.
        /// </summary>
        public override string ToString() =>
            (StimulusType.PureTone == StimulusType
                 ? string.Format(Resource.TM_REF_FREQ, Frequency)
                 : string.Format(Resource.TM_REF_TYPE,
                                 StimulusType)) +
            string.Format(Resource.TM_REF_LEVEL, Level);
    }
}
