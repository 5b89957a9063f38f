/*
 * Converts Tone measurements into HIMSA tone threshold, most comfortable level and uncomfortable
 * level audiograms, choosing measurements by type HL, MCL or UCL. Each public method pairs a
 * conditions block from CreateAudMeasurementConditions with points from CreateTonePoints and drops
 * audiograms with no points. Points are limited to the frequencies available for the measurement's
 * conduction type. The presentation type is taken from the first threshold, and the masking signal
 * type depends on whether any threshold carries a masked intensity. Results are lazy and re-read
 * the stored list on each enumeration.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;

namespace DRATELIO.NoahSerialization.Converter.Audiometry
{
    internal class ToneAudiometryConverter
    {
        /// <summary>
        /// Stored as given, with no copy or null check; every public method enumerates it anew.
        /// </summary>
        private readonly IEnumerable<Tone> m_toneList;

        internal ToneAudiometryConverter(IEnumerable<Tone> toneList)
        {
            m_toneList = toneList;
        }

        /// <summary>
        /// TonePoints is materialized with ToArray before the Any filter, so an HL measurement
        /// whose thresholds all fall outside the available frequencies is omitted. The MCL and UCL
        /// methods follow the same pattern.
        /// </summary>
        public IEnumerable<HIMSAAudiometricStandardToneThresholdAudiogram> CreateHimsaToneThresholdAudiograms()
        {
            return
                m_toneList.Where(t => t.MeasurementType == SubMeasurementTypesEnum.HL)
                    .Select(tone => new HIMSAAudiometricStandardToneThresholdAudiogram
                    {
                        AudMeasurementConditions = CreateAudMeasurementConditions(tone),
                        TonePoints = CreateTonePoints(tone).ToArray()
                    })
                    .Where(t => t.TonePoints.Any());
        }

        public IEnumerable<HIMSAAudiometricStandardMostComfortableLevel> CreateHimsaMostComfortableLevels()
        {
            return
                m_toneList.Where(t => t.MeasurementType == SubMeasurementTypesEnum.MCL)
                    .Select(tone => new HIMSAAudiometricStandardMostComfortableLevel
                    {
                        AudMeasurementConditions = CreateAudMeasurementConditions(tone),
                        TonePoints = CreateTonePoints(tone).ToArray()
                    })
                    .Where(t => t.TonePoints.Any());
        }

        public IEnumerable<HIMSAAudiometricStandardUncomfortableLevel> CreateHimsaUncomfortableLevels()
        {
            return
                m_toneList.Where(t => t.MeasurementType == SubMeasurementTypesEnum.UCL)
                    .Select(tone => new HIMSAAudiometricStandardUncomfortableLevel
                    {
                        AudMeasurementConditions = CreateAudMeasurementConditions(tone),
                        TonePoints = CreateTonePoints(tone).ToArray()
                    })
                    .Where(t => t.TonePoints.Any());
        }

        private AudioMetricMeasurementConditions_Type CreateAudMeasurementConditions(Tone tone)
        {
            var audMeasuermentConditions = new AudioMetricMeasurementConditions_Type();

            // Only the first threshold decides the presentation type; with no thresholds
            // StimulusPresentationType keeps its default, and the masking presentation type copies
            // whatever value it ends up with.
            var firstThreshold = tone.Thresholds.FirstOrDefault();
            if (firstThreshold is not null)
            {
                audMeasuermentConditions.StimulusPresentationType = firstThreshold.PresentationType
                    .ToNoahPresentationType(firstThreshold.SignalType);
            }

            audMeasuermentConditions.MaskingPresentationType = audMeasuermentConditions.StimulusPresentationType;

            // Only instrument 1 is set: Aided maps to Aided and every other condition to UnAided.
            audMeasuermentConditions.HearingInstrument_1_Condition =
                tone.Condition == ConditionEnum.Aided
                    ? HearingInstrumentCondition_Type.Aided
                    : HearingInstrumentCondition_Type.UnAided;
            audMeasuermentConditions.StimulusSignalOutput =
                tone.ConductionTypes.ToNoahSignalOutput(tone.EarSide);
            audMeasuermentConditions.StimulusSignalType = InputTypesEnum.Undefined.ToNoahSignalType();
            audMeasuermentConditions.StimulusdBWeighting = dBweighting_Type.HL;
            audMeasuermentConditions.MaskingdBWeighting = dBweighting_Type.HL;
            audMeasuermentConditions.MaskingSignalType = GetMaskingSignalType(tone);

            // The masking output is copied from the stimulus output only when masking is present;
            // otherwise it keeps its default.
            if (audMeasuermentConditions.MaskingSignalType !=
                AudioMetricMeasurementConditions_TypeStimulusSignalType.NoSignalApplied)
            {
                audMeasuermentConditions.MaskingdBWeighting = dBweighting_Type.HL;
                audMeasuermentConditions.MaskingSignalOutput = audMeasuermentConditions.StimulusSignalOutput;
            }

            audMeasuermentConditions.StimulusTransducerType = tone.Transducer.ToNoahTransducerType();

            return audMeasuermentConditions;
        }

        /// <summary>
        /// AC uses the air frequency list and BC the bone list; any other conduction value falls
        /// back to the thresholds' own frequencies, so nothing is filtered out in that case.
        /// </summary>
        protected IEnumerable<int> GetAvailableFrequencies(Tone toneAudiometry)
        {
            switch (toneAudiometry.ConductionTypes)
            {
                case ConductionTypes.AC:
                    return toneAudiometry.AvailableAirFrequencies;
                case ConductionTypes.BC:
                    return toneAudiometry.AvailableBoneFrequencies;
                default:
                    return toneAudiometry.Thresholds.Select(p => p.Frequency);
            }
        }

        private AudioMetricMeasurementConditions_TypeStimulusSignalType GetMaskingSignalType(
            Tone toneAudiometry)
        {
            var maskingSignalType =
                AudioMetricMeasurementConditions_TypeStimulusSignalType.NoSignalApplied;

            // A single threshold with a masked intensity is enough, e.g. thresholds masked at null
            // and 35 give the mapped SignalTypeMasking; if all are null the result stays
            // NoSignalApplied.
            if (toneAudiometry.Thresholds.Any(threshold => threshold.IntensityMasked != null))
            {
                maskingSignalType = toneAudiometry.SignalTypeMasking.ToNoahSignalType();
            }

            return maskingSignalType;
        }

        private IEnumerable<TonePoints_Type> CreateTonePoints(Tone toneAudiometry)
        {
            // The predicate calls GetAvailableFrequencies once per threshold. For example, with AC
            // and air frequencies 500 and 1000, a 250 threshold is dropped.
            var thresholds = toneAudiometry.Thresholds.Where(t =>
                GetAvailableFrequencies(toneAudiometry).Contains(t.Frequency));
            foreach (var threshold in thresholds)
            {
                var tonePoint = new TonePoints_Type
                {
                    StimulusFrequency = threshold.Frequency.ToString()
                };

                // Undefined status or a missing intensity yields Unknown with no stimulus level.
                // Heard maps to Normal and NotHeard to NoResponse, both with the level. Any other
                // status leaves both the status and the level at their defaults.
                if (threshold.Status == ToneAudiometryStatus.Undefined || threshold.Intensity == null)
                {
                    tonePoint.TonePointStatus = PointStatus_Type.Unknown;
                }
                else
                {
                    switch (threshold.Status)
                    {
                        case ToneAudiometryStatus.Heard:
                            tonePoint.TonePointStatus = PointStatus_Type.Normal;
                            tonePoint.StimulusLevel = (decimal)threshold.Intensity;
                            break;
                        case ToneAudiometryStatus.NotHeard:
                            tonePoint.TonePointStatus = PointStatus_Type.NoResponse;
                            tonePoint.StimulusLevel = (decimal)threshold.Intensity;
                            break;
                    }
                }

                //<!-- Type: frequency Type: unbounded string -->
                tonePoint.StimulusFrequency = threshold.Frequency.ToString();


                // A masked intensity gives the masking point the same frequency as the stimulus,
                // its own level, and sets the specified flag; without one, all three stay at their
                // defaults.
                if (threshold.IntensityMasked != null)
                {
                    tonePoint.MaskingFrequency = tonePoint.StimulusFrequency;
                    tonePoint.MaskingLevel = (decimal)threshold.IntensityMasked;
                    tonePoint.MaskingLevelSpecified = true;
                }

                yield return tonePoint;
            }
        }
    }
}
