/*
 * Builds an Ablb test record for one frequency. It fills the record with the requested number of
 * left/right intensity pairs, drawn at random from the inherited intensity table, and fixes the
 * symbol set to Other2.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class AblbGenerator : IntensityRangeGenerator
    {
        public static Ablb Create(int frequency, int intensityPairCount, bool showEarSidesInterchanged)
        {
            return new Ablb
            {
                Frequency = frequency,
                IntensityPairs = GetIntensityPairs(intensityPairCount).ToArray(),
                ShowEarSidesInterchanged = showEarSidesInterchanged,
                SymbolSet = AudiogramSymbolSetEnum.Other2
            };
        }

        /// <summary>
        /// This is a lazy iterator, and the ToArray call in Create runs it once. Each pair takes
        /// two independent draws, left first. A count of zero or less yields no pairs.
        /// </summary>
        static IEnumerable<IntensityPair> GetIntensityPairs(int count)
        {
            var index = 0;
            while (index < count)
            {
                var pair = new IntensityPair
                {
                    LeftEarIntensity = GetNextIntensity(),
                    RightEarIntensity = GetNextIntensity(),
                };

                yield return pair;

                index++;
            }
        }
    }
}
