/*
 * Holds a fixed intensity table, built once from a step function that adds 5, with bounds -10 and
 * 120. Derived generators call GetNextIntensity to pick random entries from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class IntensityRangeGenerator
    {
        protected const int MinIntensityValue = -10;
        protected const int MaxIntensityValue = 120;

        protected static Func<int, int> IntensityStepFunc => x => x + 5;

        protected static IEnumerable<int> GetIntensityRange()
        {
            return IntensityStepFunc.ToRange(MinIntensityValue, MaxIntensityValue);
        }

        public static int[] IntensityRange { get; } = GetIntensityRange().ToArray();

        public static int GetNextIntensity()
        {
            // The index is drawn between 0 and the table's length.
            return IntensityRange.ElementAt(Randomizer.GetRandomNumber(0, IntensityRange.Count()));
        }
    }
}
