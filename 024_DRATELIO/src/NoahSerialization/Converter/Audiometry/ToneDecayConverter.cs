/*
 * Turns tone-decay test results into HIMSA decay audiograms for XML serialization. The constructor
 * stores the source sequence, and CreateHimsaToneDecayAudiograms lazily maps each non-null item to
 * one audiogram. Each audiogram holds measurement conditions and a run of back-to-back decay
 * points built from that item's durations.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Database.Xml.Noah.Measurements;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.NoahSerialization.Converter.Audiometry
{
    public class ToneDecayConverter
    {
        public ToneDecayConverter(IEnumerable<ToneDecay> toneDecays)
        {
            ToneDecays = toneDecays;
        }

        public IEnumerable<ToneDecay> ToneDecays { get; }

        /// <summary>
        /// Null entries are dropped. The query is deferred, so ToneDecays is enumerated again each
        /// time the result is enumerated.
        /// </summary>
        public IEnumerable<HIMSAAudiometricStandardDecayAudiogram> CreateHimsaToneDecayAudiograms() =>
            ToneDecays.Where(toneDecay => toneDecay != null).Select(toneDecay => new HIMSAAudiometricStandardDecayAudiogram
            {
                AudMeasurementConditions = CreateAudMeasurementConditions(toneDecay),
                DecayPoints = CreateDecayPoints(toneDecay).ToArray()
            });

        private AudioMetricMeasurementConditions_Type CreateAudMeasurementConditions(AudiometryBase measurement)
        {
            var result = new AudioMetricMeasurementConditions_Type
            {
                StimulusPresentationType =
                    AudioMetricMeasurementConditions_TypeStimulusPresentationType.Continuous,
                StimulusSignalOutput =
                    measurement.ConductionTypes.ToNoahSignalOutput(measurement.EarSide),
                StimulusSignalType =
                    DRATELIO.Common.TestData.Enums.InputTypesEnum.BB.ToNoahSignalType(),
                StimulusdBWeighting =
                    DRATELIO.Database.Xml.Noah.Measurements.dBweighting_Type.HL,
                MaskingdBWeighting =
                    DRATELIO.Database.Xml.Noah.Measurements.dBweighting_Type.HL,
                MaskingSignalType =
                    measurement.SignalTypeMasking.ToNoahSignalType(),
                StimulusTransducerType =
                    measurement.Transducer.ToNoahTransducerType()
            };

            // Masking reuses the stimulus presentation type and signal output, so both channels
            // are continuous and routed to the same output.
            result.MaskingPresentationType = result.StimulusPresentationType;
            result.MaskingSignalOutput = result.StimulusSignalOutput;

            return result;
        }

        /// <summary>
        /// Each duration becomes one interval. Its start is the sum of all earlier durations, and
        /// its end adds the current one, so durations 10, 20, 30 give 0–10, 10–30 and 30–60. Level
        /// and frequency are the same for every point, and MaskingLevelSpecified is set so the
        /// masking level is written.
        /// </summary>
        private static IEnumerable<DecayPoint_Type> CreateDecayPoints(ToneDecay toneDecay) => toneDecay.Durations.Select((t, index) => new DecayPoint_Type()
        {
            StartTime = toneDecay.Durations.Take(index).Sum(),
            EndTime = toneDecay.Durations.Take(index + 1).Sum(),
            StimulusLevel = toneDecay.BaseLevel,
            StimulusFrequency = toneDecay.Frequency.ToString(),
            MaskingLevel = toneDecay.BaseLevel,
            MaskingFrequency = toneDecay.Frequency.ToString(),
            MaskingLevelSpecified = true
        });
    }
}
