/*
 * Turns each Sisi measurement into a HIMSA SISI test record made of a conditions block and one
 * index point per non-null result. CreateHimsaSisiTests is lazy, so SisiList is walked again every
 * time its result is enumerated. A test whose results are all null still appears, with an empty
 * point array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Database.Xml.Noah.Measurements;

namespace DRATELIO.NoahSerialization.Converter.Audiometry
{
    public class SisiConverter
    {
        /// <summary>
        /// The sequence is stored as given, without a null check, and is read only when the test
        /// records are enumerated.
        /// </summary>
        public SisiConverter(IEnumerable<Sisi> sisiList)
        {
            SisiList = sisiList;
        }

        public IEnumerable<Sisi> SisiList { get; }

        public IEnumerable<HIMSAAudiometricStandardShortIncrementSensitivityIndex> CreateHimsaSisiTests() =>
            SisiList
                .Select(sisi => new HIMSAAudiometricStandardShortIncrementSensitivityIndex
                {
                    AudMeasurementConditions = CreateAudMeasurementConditions(sisi),
                    ShortIncrementSensitivityIndexPoints = CreateSisiIndexPoints(sisi).ToArray()
                });

        private AudioMetricMeasurementConditions_Type CreateAudMeasurementConditions(AudiometryBase measurement)
        {
            // The stimulus signal type always comes from InputTypesEnum.Undefined, not from the
            // measurement; only the masking signal type is read from SignalTypeMasking.
            var conditions =
                new AudioMetricMeasurementConditions_Type
                {
                    StimulusPresentationType = AudioMetricMeasurementConditions_TypeStimulusPresentationType.SiSiSignal,
                    StimulusSignalOutput = measurement.ConductionTypes.ToNoahSignalOutput(measurement.EarSide),
                    StimulusSignalType = InputTypesEnum.Undefined.ToNoahSignalType(),
                    StimulusdBWeighting = dBweighting_Type.HL,
                    MaskingdBWeighting = dBweighting_Type.HL,
                    MaskingSignalType = measurement.SignalTypeMasking.ToNoahSignalType(),
                    StimulusTransducerType = measurement.Transducer.ToNoahTransducerType()
                };
            // These are assigned after the initializer because they copy values set inside it,
            // which an object initializer cannot read back from the object it is building.
            conditions.MaskingPresentationType = conditions.StimulusPresentationType;
            conditions.MaskingSignalOutput = conditions.StimulusSignalOutput;
            return conditions;
        }

        public IEnumerable<ShortIncrementSensitivityIndexPoint> CreateSisiIndexPoints(Sisi sisi)
        {
            // This is an iterator, so points are produced lazily in the order of Results, and null
            // entries are skipped rather than emitted.
            foreach (var result in sisi.Results)
            {
                if (result is null)
                {
                    continue;
                }

                var point = new ShortIncrementSensitivityIndexPoint();
                // With no intensity, both levels stay at their defaults; otherwise the masking
                // level mirrors the stimulus level, e.g. an intensity of 20 gives 20 for both.
                if (result.Intensity.HasValue)
                {
                    point.StimulusLevel = (decimal) result.Intensity.Value;
                    point.MaskingLevel = (decimal) result.Intensity.Value;
                }

                point.StimulusFrequency = result.Frequency.ToString();
                point.MaskingFrequency = result.Frequency.ToString();
                point.NumberOfAnswers = result.RecognizedCount.ToString();
                point.NumberOfIncrements = result.GivenCount.ToString();
                // The flag follows HasValue, so a point without intensity is marked as having no
                // masking level even though MaskingLevel keeps its default.
                point.MaskingLevelSpecified = result.Intensity.HasValue;
                // Every point gets the same fixed modulation size of 1.
                point.ModulationSize = 1;
                yield return point;
            }
        }
    }
}
