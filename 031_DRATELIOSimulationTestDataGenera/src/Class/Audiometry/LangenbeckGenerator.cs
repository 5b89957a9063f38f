/*
 * Creates a random Langenbeck tone record with one threshold per given frequency. The record
 * copies the given display and transducer settings and offers the same frequency list for air,
 * bone and high-frequency conduction. Levels come from a static LevelRandomizer that each
 * GetLangenbeck call replaces, so the levels in one record follow a single rising or falling walk
 * between -10 and 120.
 */
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public static class LangenbeckGenerator
    {
        static LevelRandomizer LevelRandomizer { get; set; }

        public static Langenbeck GetLangenbeck(
            EarSide earSide,
            DisplayTypeEnum displayType,
            ConductionTypes conductionType,
            InputTypesEnum signalType,
            AudiogramSymbolSetEnum symbolSet,
            bool showEarSidesInterchanged,
            TransducerType transducer, 
            int[] availableFrequencies)
        {
            LevelRandomizer = new LevelRandomizer(-10, 120);

            // A null frequency list becomes an empty array in all three lists, and then no
            // thresholds are created.
            var langenbeck = new Langenbeck
            {
                Transducer = transducer,
                DisplayType = displayType,
                EarSide = earSide,
                ConductionTypes = conductionType,
                ShowEarSidesInterchanged = showEarSidesInterchanged,
                SymbolSet = symbolSet,
                AvailableAirFrequencies = availableFrequencies ?? new int[] { },
                AvailableBoneFrequencies = availableFrequencies ?? new int[] { },
                AvailableHwFrequencies = availableFrequencies ?? new int[] { }
            };

            langenbeck.UpdateThresholds(signalType);

            return langenbeck;
        }

        static void UpdateThresholds(this Tone tone, InputTypesEnum signalType)
        {
            // Thresholds are built from the air list, which GetLangenbeck fills with the same
            // array as the other two lists.
            tone.Thresholds = CreateThresholds(tone.AvailableAirFrequencies, tone.ConductionTypes, signalType);
        }

        static Threshold[] CreateThresholds(int[] availableFrequencies, ConductionTypes sourceConductionType, InputTypesEnum signalType)
        {
            var targetConductionType = sourceConductionType;
            // Every entry passes this filter, duplicates included, so the result has one threshold
            // per list entry, in list order.
            return availableFrequencies
                    .Where(freq => { return sourceConductionType == targetConductionType && availableFrequencies.Any(f => f == freq); })
                    .Select(freq => GetNewThreshold(freq, sourceConductionType, signalType))
                    .ToArray();
        }

        static Threshold GetNewThreshold(int freq, ConductionTypes conductionType, InputTypesEnum signalType)
        {
            var result = new Threshold();

            // When the random flag is false, the threshold stays a default Threshold with no
            // frequency or status set. Only HighFrequency conduction lets the intensity or the
            // masked intensity come back null.
            if (!Randomizer.GetRandomBool) return result;

            result = new Threshold
            {
                Frequency = freq,
                Intensity = LevelRandomizer.GetNextLevel(ConductionTypes.HighFrequency == conductionType),
                IntensityMasked = LevelRandomizer.GetNextLevel(ConductionTypes.HighFrequency == conductionType),
                PresentationType = PulseTypeEnum.Continuous,
                SignalType = signalType,
                Status = Randomizer.RandomElement(new[] { ToneAudiometryStatus.Undefined, ToneAudiometryStatus.NotHeard, ToneAudiometryStatus.Heard }),
            };

            if (result.Status == ToneAudiometryStatus.Unknown)
            {
                result.Status = ToneAudiometryStatus.Always;
            }

            return result;
        }
    }
}
