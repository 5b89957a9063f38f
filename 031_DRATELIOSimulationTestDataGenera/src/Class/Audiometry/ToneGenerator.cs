/*
 * Builds tone audiometry records with random thresholds. GetNewTone first resets the level
 * randomizers for the requested conduction type and masking, copies settings from an optional
 * template tone, then fills Thresholds. GetAvailableFrequencies picks the frequency list,
 * CreateThresholds makes one threshold per entry, and GetNewThreshold draws levels from the
 * randomizers. The randomizers are static properties shared by every call, so
 * CreateLevelRandomizer must run before any thresholds are created.
 */
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public static class ToneGenerator
    {
        /// <summary>
        /// Level source for every non-bone conduction type, created over -10 to 100.
        /// </summary>
        private static LevelRandomizer DefaultLevelRandomizer { get; set; }

        private static LevelRandomizer BcLevelRandomizer { get; set; }

        private static LevelRandomizer MaskLevelRandomizer { get; set; }

        public static Tone GetNewTone(Tone dataSource, SubMeasurementTypesEnum subMeasurementType, ConductionTypes conductionType, ConditionEnum condition, TransducerType transducer, int[] availableAcFrequencies, int[] availableBcFrequencies, int[] availableHwFrequencies, bool hasMask)
        {
            CreateLevelRandomizer(conductionType, hasMask);

            var inputTypes = new[] { InputTypesEnum.SineBC, InputTypesEnum.SineAIR };

            // A null template falls back to defaults such as the left ear, while
            // ShowEarSidesInterchanged is left null; missing frequency arrays become empty, so
            // later lookups never see null.
            var tone = new Tone
            {
                Transducer = transducer,
                DisplayType = dataSource?.DisplayType ?? default(DisplayTypeEnum),
                Condition = condition,
                EarSide = dataSource?.EarSide ?? EarSide.Left,
                ConductionTypes = conductionType,
                MeasurementType = subMeasurementType,
                ShowEarSidesInterchanged = dataSource?.ShowEarSidesInterchanged,
                SignalTypeMasking = Randomizer.RandomElement(inputTypes),
                SymbolSet = dataSource?.SymbolSet ?? AudiogramSymbolSetEnum.Default,
                ThresholdMethod = dataSource?.ThresholdMethod ?? ThresholdMethodEnum.eThreshold,
                AvailableAirFrequencies = availableAcFrequencies ?? new int[] { },
                AvailableBoneFrequencies = availableBcFrequencies ?? new int[] { },
                AvailableHwFrequencies = availableHwFrequencies ?? new int[] { },
                BoneLineStyle = dataSource?.BoneLineStyle ?? BCLineStyleEnum.eBC_Unmasked
            };

            tone.UpdateThresholds(hasMask);

            return tone;
        }

        /// <summary>
        /// Only the randomizers needed for this call are replaced; for example, a bone call without
        /// masking renews BcLevelRandomizer and leaves the other two as they were.
        /// </summary>
        private static void CreateLevelRandomizer(ConductionTypes conductionType, bool hasMask)
        {
            if (hasMask)
                MaskLevelRandomizer = new LevelRandomizer(0, 85);

            if (ConductionTypes.Bone == conductionType)
            {
                BcLevelRandomizer = new LevelRandomizer(-10, 80);
            }
            else
            {
                DefaultLevelRandomizer = new LevelRandomizer(-10, 100);
            }
        }

        private static Threshold GetNewThreshold(bool hasMaskedValues, int freq, ConductionTypes conductionType)
        {
            // Bone levels come from the bone randomizer and all other conduction types use the
            // default one; the mask level is set only when masked values are requested.
            var threshold = new Threshold
            {
                Frequency = freq,
                Intensity = ConductionTypes.Bone == conductionType ? BcLevelRandomizer.GetNextLevel(false) : DefaultLevelRandomizer.GetNextLevel(ConductionTypes.NoResponse == conductionType),
                PresentationType = PulseTypeEnum.eThreshold,
                SignalType = InputTypesEnum.Off,
                Status = Randomizer.RandomElement(new[] { ToneAudiometryStatus.Undefined, ToneAudiometryStatus.NotHeard, ToneAudiometryStatus.Heard })
            };

            if (ToneAudiometryStatus.NoResponse == threshold.Status)
                threshold.Status = ToneAudiometryStatus.Heard;

            if (hasMaskedValues)
                threshold.IntensityMasked = MaskLevelRandomizer.GetNextLevel(true);

            return threshold;
        }

        private static void UpdateThresholds(this Tone tone, bool hasMaskedValues) =>
            tone.Thresholds = CreateThresholds(GetAvailableFrequencies(tone), tone.ConductionTypes, hasMaskedValues) ?? new Threshold[0];

        private static int[] GetAvailableFrequencies(Tone tone)
        {
            // Air and air-with-free-field use the air list; any other type prefers a non-empty
            // hardware list and otherwise uses the bone list.
            if (tone.ConductionTypes == ConductionTypes.Air || ConductionTypes.AirWithFreeField == tone.ConductionTypes)
                return tone.AvailableAirFrequencies;

            if (tone.AvailableHwFrequencies != null && tone.AvailableHwFrequencies.Any())
                return tone.AvailableHwFrequencies;

            return tone.AvailableBoneFrequencies;
        }

        private static Threshold[] CreateThresholds(int[] availableFrequencies, ConductionTypes sourceConductionType, bool hasMaskedValues)
        {
            var targetConductionType = sourceConductionType;
            // Yields one threshold per listed frequency, in list order and including duplicates;
            // an empty list gives an empty array.
            var thresholds = availableFrequencies
                .Where(freq => sourceConductionType == targetConductionType && availableFrequencies.Any(f => f == freq))
                .Select(freq => GetNewThreshold(hasMaskedValues, freq, sourceConductionType))
                .ToArray();

            return thresholds;
        }
    }
}
