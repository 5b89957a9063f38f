/*
 * Maps Speech measurements onto four HIMSA speech record kinds: most comfortable level,
 * uncomfortable level, speech reception threshold and speech discrimination. Each Create method
 * filters SpeechList by measurement type, builds a conditions block with
 * CreateAudMeasurementConditions and turns scores into points through GetSpeechScorePoints.
 * Records that end up with no point are dropped. The SRT and discrimination types and the stimulus
 * auxiliary parameter are virtual, so a subclass can change which measurements are picked and how
 * they are labelled, while MCL and UCL stay fixed. All results are lazy and re-read SpeechList
 * each time they are enumerated.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;

namespace DRATELIO.NoahSerialization.Converter.Audiometry
{
    /// <summary>
    ///     Converter for SRT (halthörschwelle) and Speech Discrimination (Sprachverständlichkeit)
    /// </summary>
    internal class SpeechAudiometryConverter
    {
        internal SpeechAudiometryConverter(IEnumerable<Speech> speechList)
        {
            SpeechList = speechList;
        }

        internal IEnumerable<Speech> SpeechList { get; }

        /// <summary>
        /// Overriding this changes which measurements CreateHimsaSpeechReceptionAudiograms selects.
        /// </summary>
        internal virtual SubMeasurementTypesEnum SrtSubMeasurementType => SubMeasurementTypesEnum.SRT;

        internal virtual SubMeasurementTypesEnum SpeechDiscriminationSubMeasurementType =>
            SubMeasurementTypesEnum.WRS;

        internal virtual AuxiliaryParameter_Type StimulusAuxiliary =>
            AuxiliaryParameter_Type.NoAuxiliaryParameter;

        /// <summary>
        /// Only the first score is kept, whatever its status; a measurement with no scores gets a
        /// null point and is then removed by the final Where. The UCL method below works the same
        /// way.
        /// </summary>
        internal IEnumerable<HIMSAAudiometricStandardSpeechMostComfortableLevel>
            CreateHimsaMostComfortableLevels() =>
            SpeechList
                .Where(s => s.MeasurementType == SubMeasurementTypesEnum.MCL)
                .Select(speech => new HIMSAAudiometricStandardSpeechMostComfortableLevel
                {
                    AudMeasurementConditions = CreateAudMeasurementConditions(speech),
                    SpeechMostComfortablePoint = GetSpeechScorePoints(speech.Scores)
                        .FirstOrDefault()
                })
                .Where(p => p.SpeechMostComfortablePoint != null);

        internal IEnumerable<HIMSAAudiometricStandardSpeechUncomfortableLevel>
            CreateHimsaUncomfortableLevels() =>
            SpeechList
                .Where(s => s.MeasurementType == SubMeasurementTypesEnum.UCL)
                .Select(speech => new HIMSAAudiometricStandardSpeechUncomfortableLevel
                {
                    AudMeasurementConditions = CreateAudMeasurementConditions(speech),
                    SpeechUncomfortablePoint = GetSpeechScorePoints(speech.Scores)
                        .FirstOrDefault()
                })
                .Where(p => p.SpeechUncomfortablePoint != null);

        /// <summary>
        /// Only scores with status Heard become points, and the points are materialized with
        /// ToArray so the Length check can drop measurements with no heard score.
        /// </summary>
        internal IEnumerable<HIMSAAudiometricStandardSpeechReceptionThresholdAudiogram>
            CreateHimsaSpeechReceptionAudiograms() =>
            SpeechList
                .Where(s => s.MeasurementType == SrtSubMeasurementType)
                .Select(speech => new HIMSAAudiometricStandardSpeechReceptionThresholdAudiogram
                {
                    AudMeasurementConditions = CreateAudMeasurementConditions(speech),
                    SpeechReceptionPoints = GetSpeechScorePoints(speech.Scores
                        .Where(score => score.Status == ToneAudiometryStatus.Heard)).ToArray()
                })
                .Where(p => p.SpeechReceptionPoints.Length > 0);

        /// <summary>
        /// Same shape as the SRT method, but passes true for hasNumberOfWords to every score
        /// conversion.
        /// </summary>
        internal IEnumerable<HIMSAAudiometricStandardSpeechDiscriminationAudiogram>
            CreateHimsaSpeechDiscriminationAudiograms() =>
            SpeechList
                .Where(s => s.MeasurementType == SpeechDiscriminationSubMeasurementType)
                .Select(speech => new HIMSAAudiometricStandardSpeechDiscriminationAudiogram
                {
                    AudMeasurementConditions = CreateAudMeasurementConditions(speech),
                    SpeechDiscriminationPoints = GetSpeechScorePoints(speech.Scores
                        .Where(score => score.Status == ToneAudiometryStatus.Heard), true).ToArray()
                })
                .Where(p => p.SpeechDiscriminationPoints.Length > 0);

        /// <summary>
        /// Both hearing instruments are always UnAided and masking is always NoSignalApplied, yet
        /// the masking output is still set to the same value as the stimulus output.
        /// </summary>
        private AudioMetricMeasurementConditions_Type CreateAudMeasurementConditions(Speech speech)
        {
            var measurementConditions = new AudioMetricMeasurementConditions_Type
            {
                SpeechThresholdType = speech.MeasurementType.ToNoahSpeechThresholdType(),
                HearingInstrument_1_Condition = HearingInstrumentCondition_Type.UnAided,
                HearingInstrument_2_Condition = HearingInstrumentCondition_Type.UnAided,
                MaskingSignalType = AudioMetricMeasurementConditions_TypeStimulusSignalType.NoSignalApplied,
                StimulusdBWeighting = dBweighting_Type.HL,
                MaskingdBWeighting = dBweighting_Type.HL,
                MaskingPresentationType =
                    AudioMetricMeasurementConditions_TypeStimulusPresentationType.Continuous,
                StimulusPresentationType =
                    AudioMetricMeasurementConditions_TypeStimulusPresentationType.Continuous,
                StimulusSignalOutput = speech.ConductionTypes.ToNoahSignalOutput(speech.EarSide),
                StimulusSignalType = speech.Scores.ElementAtOrDefault(0)?.SignalType
                    .ToNoahSignalType() ?? InputTypesEnum.Undefined.ToNoahSignalType(),
                MaskingSignalOutput = speech.ConductionTypes.ToNoahSignalOutput(speech.EarSide),
                StimulusTransducerType = speech.Transducer.ToNoahTransducerType(),
                StimulusAuxiliary = StimulusAuxiliary,
                WordListName = speech.ToWordListName()
            };
            return measurementConditions;
        }

        /// <summary>
        /// The flag is passed unchanged to each score's ToSpeechScorePoint; it defaults to false,
        /// so only the discrimination path sets it.
        /// </summary>
        private static IEnumerable<SpeechScorePoint_Type> GetSpeechScorePoints(
            IEnumerable<Score> scores,
            bool hasNumberOfWords = false) =>
            scores.Select(score => score.ToSpeechScorePoint(hasNumberOfWords));
    }
}
