/*
 * Declares parts of anonymous audiogram schema types: each test section holds its measurement
 * conditions and a list or a single point, and the enums give the text values of the conditions
 * and points. XmlSerializer binds each type by its audiogram namespace. Properties without
 * XmlElement are written under their own property name. Array properties with XmlElement are
 * written as repeated sibling elements with no wrapper.
 */
using System.Xml.Serialization;

namespace DRATELIO.Database.Xml.Noah.Measurements
{
    // The parts of the audiogram schema (namespace http://www.himsa.com/Measurement/Audiogram) that
    // HIMSAAudiometricStandard.Generated.cs refers to, with the element names the converters use.

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardUncomfortableLevel
    {
        /// <summary>
        /// No attribute, so the element name is the property name, AudMeasurementConditions.
        /// </summary>
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        /// <summary>
        /// Each array item is its own TonePoints element directly under the parent, with no
        /// wrapping element; an empty or null array writes no TonePoints element.
        /// </summary>
        [XmlElement("TonePoints")]
        public TonePoints_Type[] TonePoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardMostComfortableLevel
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        [XmlElement("TonePoints")]
        public TonePoints_Type[] TonePoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardSpeechDiscriminationAudiogram
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        /// <summary>
        /// Items repeat as SpeechDiscriminationPoints elements in the same unwrapped way as the
        /// tone points above.
        /// </summary>
        [XmlElement("SpeechDiscriminationPoints")]
        public SpeechScorePoint_Type[] SpeechDiscriminationPoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardSpeechReceptionThresholdAudiogram
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        [XmlElement("SpeechReceptionPoints")]
        public SpeechScorePoint_Type[] SpeechReceptionPoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardSpeechMostComfortableLevel
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        /// <summary>
        /// A single point, not an array, so at most one SpeechMostComfortablePoint element is
        /// written.
        /// </summary>
        public SpeechScorePoint_Type SpeechMostComfortablePoint { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardSpeechUncomfortableLevel
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        public SpeechScorePoint_Type SpeechUncomfortablePoint { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardDecayAudiogram
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        [XmlElement("DecayPoints")]
        public DecayPoint_Type[] DecayPoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardAlternateBinauralLoudnessBalanceAudiogram
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        /// <summary>
        /// Reuses TonePoints_Type items under another element name, so the element name alone tells
        /// this list apart from the tone point lists.
        /// </summary>
        [XmlElement("AlternateBinauralLoudnessBalancePoints")]
        public TonePoints_Type[] AlternateBinauralLoudnessBalancePoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardShortIncrementSensitivityIndex
    {
        public AudioMetricMeasurementConditions_Type AudMeasurementConditions { get; set; }

        /// <summary>
        /// The element name is plural while the item type, ShortIncrementSensitivityIndexPoint, has
        /// no _Type suffix.
        /// </summary>
        [XmlElement("ShortIncrementSensitivityIndexPoints")]
        public ShortIncrementSensitivityIndexPoint[] ShortIncrementSensitivityIndexPoints { get; set; }
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardStengerAudiogram
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardDifferenceLimenIntensity
    {
    }

    [XmlType(AnonymousType = true, Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public partial class HIMSAAudiometricStandardDifferenceLimenFrequency
    {
    }

    /// <summary>
    /// Members have no XmlEnum attribute, so each is written by its name; an unset field holds 0,
    /// the first member, NoSignalApplied.
    /// </summary>
    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum AudioMetricMeasurementConditions_TypeStimulusSignalType
    {
        NoSignalApplied,
        Unknown,
        PureTone,
        Warble,
        NarrowBandNoise,
        SpeechNoise,
        WhiteNoise,
        Microphone,
        AuxiliarySignal,
        User1
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum AudioMetricMeasurementConditions_TypeStimulusPresentationType
    {
        /// <summary>
        /// As with the signal enum, an unset value is the first member, NoPresentationType.
        /// </summary>
        NoPresentationType,
        Unknown,
        Continuous,
        PulsedPresentation,
        StepwiseFrequencyModulated,
        SiSiSignal,
        Alternating
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum dBweighting_Type
    {
        NodBWeighting,
        HL
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum Transducer_Type
    {
        /// <summary>
        /// Member names such as TDH39 or B71 are the exact text written and read.
        /// </summary>
        NoTransducerType,
        Unknown,
        TDH39,
        HDA200,
        EARTONE3A,
        B71
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum TransducerCalibrationStandard_Type
    {
        /// <summary>
        /// The only member, so every value of this type is written as this name.
        /// </summary>
        NoTransducerCalibrationStandard
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum HearingInstrumentCondition_Type
    {
        NoCondition,
        UnAided,
        Aided
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum AuxiliaryParameter_Type
    {
        NoAuxiliaryParameter,
        Freiburger
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum SpeechThreshold_Type
    {
        NotUsed,
        Unknown,
        SRT
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum PointStatus_Type
    {
        /// <summary>
        /// The first member, so an unset status is written as Normal.
        /// </summary>
        Normal,
        NoResponse,
        Unknown
    }

    [XmlType(Namespace = "http://www.himsa.com/Measurement/Audiogram")]
    public enum FrequenciesUsedForToneAverage_TypeLeftEar1
    {
        /// <summary>
        /// XmlEnum makes the text the number itself: Item1000 is written as 1000, and 1000 reads
        /// back as Item1000; text that matches none of the four, such as 250, makes XmlSerializer
        /// fail to read the document.
        /// </summary>
        [XmlEnum("500")]
        Item500,
        [XmlEnum("1000")]
        Item1000,
        [XmlEnum("2000")]
        Item2000,
        [XmlEnum("4000")]
        Item4000
    }
}
