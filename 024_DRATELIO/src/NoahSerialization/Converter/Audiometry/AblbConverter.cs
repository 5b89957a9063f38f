/*
 * Turns a set of alternate binaural loudness balance results into one Noah audiogram object. The
 * constructor copies the input into an array. CreateHimsaAblbAudiograms then builds the shared
 * measurement conditions from the first entry only and fills the point list from every entry. Each
 * intensity pair yields two tone points, left ear then right ear, and each point gives stimulus
 * and masking the same level and frequency.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;

namespace DRATELIO.NoahSerialization.Converter.Audiometry
{
    public class AblbConverter
    {
        /// <summary>
        /// ToArray takes a snapshot, so later changes to the caller's sequence do not reach the
        /// audiogram, and the points can be enumerated more than once.
        /// </summary>
        internal AblbConverter(IEnumerable<Ablb> ablbList)
        {
            AblbList = ablbList.ToArray();
        }

        public IEnumerable<Ablb> AblbList { get; }

        /// <summary>
        /// First throws on an empty list, so at least one Ablb is required; the conditions of later
        /// entries are never read.
        /// </summary>
        internal HIMSAAudiometricStandardAlternateBinauralLoudnessBalanceAudiogram CreateHimsaAblbAudiograms() =>
            new HIMSAAudiometricStandardAlternateBinauralLoudnessBalanceAudiogram
            {
                AudMeasurementConditions = CreateAudMeasurementConditions(AblbList.First()),
                AlternateBinauralLoudnessBalancePoints = CreateTonePoints().ToArray()
            };

        /// <summary>
        /// Masking presentation type and output are copied from the stimulus values after the
        /// initializer has run, so both follow the alternating, both-ears settings.
        /// </summary>
        private AudioMetricMeasurementConditions_Type CreateAudMeasurementConditions(AudiometryBase measurement) =>
            new AudioMetricMeasurementConditions_Type
            {
                StimulusPresentationType = AudioMetricMeasurementConditions_TypeStimulusPresentationType.Alternating,
                StimulusSignalOutput = measurement.ConductionTypes.ToNoahSignalOutput(EarSide.Both),
                StimulusSignalType = InputTypesEnum.Pure.ToNoahSignalType(),
                StimulusdBWeighting = dBweighting_Type.HL,
                MaskingdBWeighting = dBweighting_Type.HL,
                MaskingSignalType = measurement.SignalTypeMasking.ToNoahSignalType(),
                StimulusTransducerType = measurement.Transducer.ToNoahTransducerType(),
            }.Apply(audMeasurement => { audMeasurement.MaskingPresentationType = audMeasurement.StimulusPresentationType; })
                .Apply(audMeasurement => { audMeasurement.MaskingSignalOutput = audMeasurement.StimulusSignalOutput; });

        /// <summary>
        /// For frequency 1000 with pairs (40, 55) and (50, 60), this yields four points in the
        /// order 40, 55, 50, 60, each with frequency string "1000"; N pairs give 2N points.
        /// </summary>
        private IEnumerable<TonePoints_Type> CreateTonePoints()
        {
            foreach (Ablb ablb in AblbList)
            {
                foreach (IntensityPair intensityPair in ablb.IntensityPairs)
                {
                    yield return new TonePoints_Type
                    {
                        MaskingFrequency = ablb.Frequency.ToString(),
                        StimulusFrequency = ablb.Frequency.ToString(),
                        TonePointStatus = PointStatus_Type.Normal,
                        StimulusLevel = (decimal) intensityPair.LeftEarIntensity,
                        MaskingLevel = (decimal) intensityPair.LeftEarIntensity,
                        MaskingLevelSpecified = true
                    };

                    yield return new TonePoints_Type
                    {
                        MaskingFrequency = ablb.Frequency.ToString(),
                        StimulusFrequency = ablb.Frequency.ToString(),
                        TonePointStatus = PointStatus_Type.Normal,
                        StimulusLevel = (decimal) intensityPair.RightEarIntensity,
                        MaskingLevel = (decimal) intensityPair.RightEarIntensity,
                        MaskingLevelSpecified = true
                    };
                }
            }
        }
    }
}
