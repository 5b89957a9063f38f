/*
 * Maps application enums and records onto Noah XML schema types and serializes finished Noah
 * objects to UTF-8 XML bytes. The enum mappings return an Unknown or NoSignalOutput value for any
 * input they do not list, instead of throwing. The score and word-list helpers round numbers to
 * fixed decimal places and trim names to a fixed length before they go into the Noah fields.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DRATELIO.Common.TestData;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;

namespace DRATELIO.NoahSerialization.Converter
{
    public static class Extensions
    {
        /// <summary>
        /// EAR3A becomes EARTONE3A, and any transducer not listed becomes Unknown.
        /// </summary>
        internal static Transducer_Type ToNoahTransducerType(this TransducerType inCorsicaTransducerType)
        {
            switch (inCorsicaTransducerType)
            {
                case TransducerType.TDH39:
                    return Transducer_Type.TDH39;
                case TransducerType.HDA200:
                    return Transducer_Type.HDA200;
                case TransducerType.EAR3A:
                    return Transducer_Type.EARTONE3A;
                case TransducerType.B71:
                    return Transducer_Type.B71;
                default:
                    return Transducer_Type.Unknown;
            }
        }

        internal static AudioMetricMeasurementConditions_TypeStimulusSignalType ToNoahSignalType(
            this InputTypesEnum inCorsicaSignalTypesEnum)
        {
            switch (inCorsicaSignalTypesEnum)
            {
                // Tone maps to Warble, while Pure maps to PureTone.
                case InputTypesEnum.Tone:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.Warble;
                case InputTypesEnum.MIC:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.Microphone;
                case InputTypesEnum.NB:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.NarrowBandNoise;
                case InputTypesEnum.SN:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.SpeechNoise;
                case InputTypesEnum.Pure:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.PureTone;
                case InputTypesEnum.WN:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.WhiteNoise;
                // Both click kinds share AuxiliarySignal, and Speech and BarrelFive share User1.
                case InputTypesEnum.Click:
                case InputTypesEnum.OpticalClick:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.AuxiliarySignal;
                case InputTypesEnum.Speech:
                case InputTypesEnum.BarrelFive:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.User1;
                default:
                    return AudioMetricMeasurementConditions_TypeStimulusSignalType.Unknown;
            }
        }

        internal static SignalOutput_Type ToNoahSignalOutput(this ConductionTypes conductionTypes, EarSide earSide)
        {
            // Headphones pick the binaural variant. A conduction type not listed here falls
            // through to the second switch, which has no case for it either and returns
            // NoSignalOutput.
            if (EarSide.Headphones == earSide)
                switch (conductionTypes)
                {
                    case ConductionTypes.AC:
                        return SignalOutput_Type.AirConductorBinaural;
                    case ConductionTypes.BC:
                        return SignalOutput_Type.BoneConductorBinaural;
                    case ConductionTypes.FF:
                        return SignalOutput_Type.FreeFieldBinaural;
                    case ConductionTypes.IP:
                        return SignalOutput_Type.InsertPhoneBinaural;
                }

            switch (conductionTypes)
            {
                case ConductionTypes.AC:
                    // Any side that is not Left, and not Headphones handled above, maps to the
                    // Right variant.
                    return earSide == EarSide.Left ? SignalOutput_Type.AirConductorLeft : SignalOutput_Type.AirConductorRight;
                case ConductionTypes.BC:
                    return earSide == EarSide.Left ? SignalOutput_Type.BoneConductorLeft : SignalOutput_Type.BoneConductorRight;
                case ConductionTypes.FF:
                    return earSide == EarSide.Left ? SignalOutput_Type.FreeFieldLeft : SignalOutput_Type.FreeFieldRight;
                case ConductionTypes.IP:
                    return earSide == EarSide.Left ? SignalOutput_Type.InsertPhoneLeft : SignalOutput_Type.InsertPhoneRight;
                default:
                    return SignalOutput_Type.NoSignalOutput;
            }
        }

        /// <summary>
        /// Both pulse lengths become PulsedPresentation. When the pulse type is null or not listed,
        /// tone signals become StepwiseFrequencyModulated and all other signals stay Unknown.
        /// </summary>
        internal static AudioMetricMeasurementConditions_TypeStimulusPresentationType ToNoahPresentationType(
            this PulseTypeEnum? presentationType, InputTypesEnum signalType)
        {
            var noahPresentationType = AudioMetricMeasurementConditions_TypeStimulusPresentationType.Unknown;
            switch (presentationType)
            {
                case PulseTypeEnum.Q200ms:
                case PulseTypeEnum.Q500ms:
                    noahPresentationType = AudioMetricMeasurementConditions_TypeStimulusPresentationType.PulsedPresentation;
                    break;
                case PulseTypeEnum.Continuous:
                    noahPresentationType = AudioMetricMeasurementConditions_TypeStimulusPresentationType.Continuous;
                    break;
                default:
                    if (InputTypesEnum.Tone == signalType)
                        noahPresentationType = AudioMetricMeasurementConditions_TypeStimulusPresentationType.StepwiseFrequencyModulated;
                    break;
            }

            return noahPresentationType;
        }

        internal static SpeechThreshold_Type ToNoahSpeechThresholdType(this SubMeasurementTypesEnum subMeasurementType)
        {
            switch (subMeasurementType)
            {
                // Only this sub-measurement maps to SRT; every other value gives Unknown.
                case SubMeasurementTypesEnum.DummyMeasurementSDTQuietUncomfortable:
                    return SpeechThreshold_Type.SRT;
                default:
                    return SpeechThreshold_Type.Unknown;
            }
        }

        public static SpeechScorePoint_Type ToSpeechScorePoint(this Score score, bool hasNumberOfWords)
        {
            // Null intensities are replaced by 0 only so they can be formatted.
            // MaskingLevelSpecified keeps whether masking was really present, and XmlSerializer
            // leaves MaskingLevel out of the XML when it is false.
            var stimulusLevel = score.Intensity ?? 0;
            var maskingLevel = score.IntensityMasked ?? 0;

            // The values are rounded by formatting and parsing back with the current culture; for
            // example, a percentage of 66.666 becomes "66.67" and then 66.67. NumberOfWords is
            // null when hasNumberOfWords is false.
            var noahPoint = new SpeechScorePoint_Type
            {
                MaskingLevelSpecified = score.IntensityMasked != null,
                ScorePercent = decimal.Parse(score.Percentage.ToString("N2")),
                StimulusLevel = decimal.Parse(stimulusLevel.ToString("N1")),
                NumberOfWords = hasNumberOfWords ? score.TotalWordCount.ToString() : null
            };

            // When no masking level was recorded, it is set to zero, which the Specified flag
            // keeps out of the output.
            noahPoint.MaskingLevel = noahPoint.MaskingLevelSpecified ? decimal.Parse(maskingLevel.ToString("N1")) : decimal.Zero;
            return noahPoint;
        }

        internal static SignalOutput_Type ToSignalOutput(this ReflexMode reflexModeAtlas)
        {
            // Every mode other than CONTRA is reported as Ipsilateral.
            var noahSignalOutput = SignalOutput_Type.Ipsilateral;

            if (ReflexMode.CONTRA == reflexModeAtlas)
                noahSignalOutput = SignalOutput_Type.Contralateral;

            return noahSignalOutput;
        }

        public static byte[] ToByteArray(this AcousticImpedanceCompleteMeasurement impedanceCompleteMeasurement)
        {
            using (var memoryStream = new MemoryStream())
            {
                var serializer = new XmlSerializer(typeof(AcousticImpedanceCompleteMeasurement));
                using (var writer = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    serializer.Serialize(writer, impedanceCompleteMeasurement);
                    // GetBuffer returns the whole internal buffer, which can be longer than the
                    // written data, so only Length bytes are copied.
                    var buffer = new byte[memoryStream.Length];
                    Array.Copy(memoryStream.GetBuffer(), 0, buffer, 0, memoryStream.Length);
                    return buffer;
                }
            }
        }

        /// <summary>
        /// Same serialization as the impedance overload, for the audiometric standard type.
        /// </summary>
        public static byte[] ToByteArray(this HIMSAAudiometricStandard audiometricStandard)
        {
            using (var memoryStream = new MemoryStream())
            {
                var serializer = new XmlSerializer(typeof(HIMSAAudiometricStandard));
                using (var writer = new XmlTextWriter(memoryStream, Encoding.UTF8))
                {
                    serializer.Serialize(writer, audiometricStandard);
                    var buffer = new byte[memoryStream.Length];
                    Array.Copy(memoryStream.GetBuffer(), 0, buffer, 0, memoryStream.Length);
                    return buffer;
                }
            }
        }

        /// <summary>
        /// Runs the action on the value for its side effects and returns the same value, so calls
        /// can be chained.
        /// </summary>
        internal static T Apply<T>(this T value, Action<T> action)
        {
            action(value);
            return value;
        }

        /// <summary>
        /// Uses the first score's TestGroupName, falling back to its TestName when that is null or
        /// empty; with no scores, the result is null.
        /// </summary>
        internal static string ToWordListName(this Speech speech)
        {
            var wordListName = speech.Scores.FirstOrDefault()?.TestGroupName;

            wordListName = !string.IsNullOrEmpty(wordListName) ? wordListName : speech.Scores.FirstOrDefault()?.TestName;

            // Longer names are cut to 16 characters; for example, a 20-character name keeps its
            // first 16.
            if (wordListName?.Length > 16)
                wordListName = wordListName.Substring(0, 16);

            return wordListName;
        }
    }
}
