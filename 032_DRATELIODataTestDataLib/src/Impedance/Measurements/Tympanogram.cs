/*
 * Stores one tympanogram: ear, probe frequency, channel volume, compliance, gradient, pressure,
 * normative box, status and the recorded X/Y curve.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using DRATELIO.Data.TestDataLib.Enums;

namespace DRATELIO.Data.TestDataLib.Impedance.Measurements
{
    public class Tympanogram
    {
        public double ChannelVolume { get; set; }

        public double Compliance { get; set; }

        public EarSide EarSide { get; set; }

        public double Frequency { get; set; }

        public double Gradient { get; set; }

        public string DratelioDBIDMessen { get; set; }

        public AdvancedData.NormativeBox NormativeBox { get; set; }
        public int NumberOfPoints { get; set; }
        public double Pressure { get; set; }
        /// <summary>
        /// Starts at 600 unless a value is assigned, matching ETF1.
        /// </summary>
        public int PumpSpeed { get; set; } = 600;
        public bool? ShowEarSidesInterchanged { get; set; }

        /// <summary>
        /// When Status is null it is omitted from the XML.
        /// </summary>
        [XmlElement, DefaultValue(null)]
        public MeasurementStatus? Status { get; set; }

        public double[] XAxisData { get; set; }

        public double[] YAxisData { get; set; }
    }
}
