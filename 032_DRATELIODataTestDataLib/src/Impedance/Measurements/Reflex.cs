/*
 * Stores one reflex measurement: ear, stimulus type, frequency and level settings, on and off
 * durations, mode, sensitivity, outcome status and the recorded X/Y curve.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Impedance.Measurements
{
    public class Reflex
    {
        public EarSide EarSide { get; set; }

        public double EndLevel { get; set; }

        public int Frequency { get; set; }

        public bool IsReversed { get; set; }

        public double Level { get; set; }

        public string DratelioDBIDMessen { get; set; }
        public ReflexMode Mode { get; set; }

        public int NumberOfPoints { get; set; }

        public double Sensitivity { get; set; }

        public bool? ShowEarSidesInterchanged { get; set; }

        public double StartLevel { get; set; }

        /// <summary>
        /// When Status is null it is left out of the XML, because its default is declared as null.
        /// </summary>
        [XmlElement, DefaultValue(null)]
        public MeasurementStatus? Status { get; set; }

        public StimulusType StimulusType { get; set; }

        public bool TableModeView { get; set; }
        public int OffDuration { get; set; }
        public int OnDuration { get; set; }

        /// <summary>
        /// The X and Y arrays are meant to be read pairwise by index; NumberOfPoints is stored
        /// separately and is not checked against their lengths.
        /// </summary>
        public double[] XAxisData { get; set; }

        public double[] YAxisData { get; set; }
    }
}
