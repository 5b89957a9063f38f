/*
 * Generates a sequence of Mlb records whose threshold pairs join two frequencies from the given
 * list, each with a random intensity. A direction is chosen once per enumeration into the static
 * StartWithFirstIndex. The first frequency is the list's first or last entry, and record n's
 * second frequency is n places further in that direction.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class MlbGenerator : IntensityRangeGenerator
    {
        protected static bool StartWithFirstIndex { get; private set; }

        public static IEnumerable<Mlb> Create(EarSide earSide, int[] availableFrequencies, int pairCount, int measurementCount, bool showEarSidesInterchanged)
        {
            StartWithFirstIndex = Randomizer.GetRandomBool;

            for (var i = 0; i < measurementCount; i++)
            {
                var mlb = new Mlb
                {
                    EarSide = earSide,
                    ShowEarSidesInterchanged = showEarSidesInterchanged,
                    SymbolSet = AudiogramSymbolSetEnum.Other2,
                    ThresholdPairs = GetIntensityPairs(i + 1, availableFrequencies, pairCount).ToArray()
                };

                yield return mlb;
            }
        }

        static IEnumerable<ThresholdPair> GetIntensityPairs(int mlbIndex, int[] availableFrequencies, int pairCount)
        {
            // All pairs in one record share these two frequencies. ElementAtOrDefault turns an
            // out-of-range index into frequency 0. For example, with five frequencies counted from
            // the end, record 1 pairs index 4 with index 3, and record 5 pairs index 4 with -1,
            // giving 0.
            var f1Index = StartWithFirstIndex ? 0 : availableFrequencies.Length - 1;
            var f2Index = StartWithFirstIndex ? f1Index + mlbIndex : f1Index - mlbIndex;

            for (var index = 0; index < pairCount; index++)
            {
                var pair = new ThresholdPair
                {
                    Intensity1 = GetNextIntensity(),
                    Intensity2 = GetNextIntensity(),
                    Frequency1 = availableFrequencies.ElementAtOrDefault(f1Index),
                    Frequency2 = availableFrequencies.ElementAtOrDefault(f2Index)
                };

                yield return pair;
            }
        }
    }
}
