/*
 * The schema values for units, recording mode, reflex test kind, stimulus signal and tympanogram
 * class. No member carries an XmlEnum attribute, so XmlSerializer writes and reads each one by its
 * member name in the impedance namespace.
 */
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Measurements
{
    // The enumerations of the impedance schema (namespace http://www.himsa.com/Measurement/Impedance)
    // that AcousticImpedanceCompleteMeasurement.cs refers to, with the names the converters use.

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public enum Unit_Type
    {
        MilliLiter,
        MilliMho,
        DekaPascal
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public enum RecordingMode_Type
    {
        Compensated,
        Uncompensated
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public enum ReflexTestType_Type
    {
        Reflex,
        Decay
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public enum SignalType_Type
    {
        PureTone,
        HighPassNoise,
        LowPassNoise,
        BroadBandNoise
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Impedance")]
    public enum TympanogramResult_Type
    {
        /// <summary>
        /// The member name is the XML text, so renaming one changes what is written and stops files
        /// with the old text from being read.
        /// </summary>
        A,
        As,
        Ad,
        B,
        C
    }
}
