/*
 * Generates tone decay results, one per frequency, with base levels that rise from one frequency
 * to the next. Create draws a pass or fail for each frequency and asks GetDurations for the
 * matching duration series. The iterator is lazy, so each enumeration draws new random values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class ToneDecayGenerator
    {
        /// <summary>
        /// Precomputed from the constant bounds and a step function that adds 10; because
        /// BaseLevelStepFunc is a getter, initialization does not depend on declaration order.
        /// </summary>
        protected static int[] BaseLevelRange { get; } = Extensions.ToRange(BaseLevelStepFunc, MinBaseLevelValue, MaxBaseLevelValue).ToArray();

        protected const int MinBaseLevelValue = -10;

        protected const int MaxBaseLevelValue = 30;

        protected const int MinDurationValue = 0;

        protected const int MaxDurationValue = 360;

        protected const int PassResult = 60;

        protected const int MaxFailResult = 59;

        protected static Func<int, int> BaseLevelStepFunc => x => x + 10;

        public static IEnumerable<ToneDecay> Create(EarSide earSide, IEnumerable<int> frequencies, int increment, bool showEarSidesInterchanged)
        {
            // -1 marks that no frequency has been produced yet.
            int lastBaseLevel = -1;

            foreach (var frequency in frequencies)
            {
                var isPass = Randomizer.GetRandomBool;
                // The first frequency takes a random level from BaseLevelRange; later ones add 20
                // while the previous level is at most 30 and 10 after that, giving for example 20,
                // 40, 50, 60.
                var toneDecay = new ToneDecay
                {
                    EarSide = earSide,
                    Frequency = frequency,
                    Increment = increment,
                    BaseLevel = lastBaseLevel == -1 ? BaseLevelRange.ElementAt(Randomizer.GetRandomNumber(0, BaseLevelRange.Length)) : lastBaseLevel + (lastBaseLevel <= MaxBaseLevelValue ? 20 : 10),
                    Result = isPass ? MeasurementStatus.Pass : MeasurementStatus.Fail,
                    Durations = GetDurations(increment, isPass).ToArray(),
                    ShowEarSidesInterchanged = showEarSidesInterchanged
                };

                lastBaseLevel = toneDecay.BaseLevel;

                yield return toneDecay;
            }
        }

        public static IEnumerable<int> GetDurations(int increment, bool isPass)
        {
            if (increment == 0)
            {
                yield return isPass ? PassResult : Randomizer.GetRandomNumber(1, MaxFailResult);
                yield break;
            }

            // Integer division sets the entry count: an increment of 20 gives 5 entries, and 7
            // gives 2.
            var maxIndex = increment / 5 + 1;
            for (var index = 0; index < maxIndex; index++)
            {
                if (isPass)
                {
                    // A passing series stops with PassResult as soon as a draw exceeds it, and
                    // otherwise its last entry is forced to PassResult, so every passing series
                    // ends at 60.
                    var result = Randomizer.GetRandomNumber(0, 80);
                    if (result > PassResult)
                    {
                        yield return PassResult;
                        break;
                    }

                    yield return index == maxIndex - 1 ? PassResult : result;
                }
                else
                {
                    yield return Randomizer.GetRandomNumber(0, MaxFailResult);
                }
            }
        }
    }
}
