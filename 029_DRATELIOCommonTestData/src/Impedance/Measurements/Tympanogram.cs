/*
 * Stores one tympanogram: ear side, frequency, values such as compliance and gradient, an optional
 * normative box and the curve arrays.
 */
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;

namespace DRATELIO.Common.TestData.Impedance.Measurements
{
    public class Tympanogram
    {
        public double ChannelVolume { get; set; }
        public double Compliance { get; set; }
        public EarSide EarSide { get; set; }
        public double Frequency { get; set; }
        public double Gradient { get; set; }
        public string DratelioDBIDMessen { get; set; }
        /// <summary>
        /// Can be null; its ToString gives the norm text.
        /// </summary>
        public NormativeBox NormativeBox { get; set; }
        public int NumberOfPoints { get; set; }
        public int PumpSpeed { get; set; } = 600;
        public double Pressure { get; set; }
        public bool? ShowEarSidesInterchanged { get; set; }
        [XmlElement]
        public MeasurementStatus? Status { get; set; }
        public bool? ShowUncompensated { get; set; }
        /// <summary>
        /// The four data arrays and NumberOfPoints are independent properties, and nothing here
        /// checks that their lengths agree.
        /// </summary>
        public double[] XAxisData { get; set; }
        public double[] YAxisData { get; set; }
        public double[] SusceptanceData { get; set; }
        public double[] ConductanceData { get; set; }
    }
}
