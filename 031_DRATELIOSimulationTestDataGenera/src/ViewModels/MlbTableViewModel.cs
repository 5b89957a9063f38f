/*
 * Wraps one Mlb for a table row. It builds localized header texts from the two frequencies of the
 * first threshold pair and one ThresholdPairViewModel per pair, each carrying the Mlb's ear side.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class MlbTableViewModel
    {
        public MlbTableViewModel(Mlb mlb)
        {
            Model = mlb;
            // Model must be set first, because GetThresholdPairViewModel reads it.
            ThresholdPairViewModels = GetThresholdPairViewModel();
        }

        /// <summary>
        /// Uses only the first threshold pair and throws when ThresholdPairs is empty. Example:
        /// Frequency1 of 1000 gives the localized word for frequency, then 1000, then the localized
        /// unit.
        /// </summary>
        public string LocalizedFrequency1 =>
            $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Frequency)} {Model.ThresholdPairs.First().Frequency1} {LanguageReader.Instance.GetString(StringIDEnum.STR_HZ)}";
        public string LocalizedFrequency2 =>
            $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Frequency)} {Model.ThresholdPairs.First().Frequency2} {LanguageReader.Instance.GetString(StringIDEnum.STR_HZ)}";

        internal Mlb Model { get; }
        public IEnumerable<ThresholdPairViewModel> ThresholdPairViewModels { get; }

        /// <summary>
        /// This is a lazy Select, so the stored property recreates the pair view models on each
        /// enumeration.
        /// </summary>
        protected IEnumerable<ThresholdPairViewModel> GetThresholdPairViewModel() =>
            Model.ThresholdPairs.Select(pair => new ThresholdPairViewModel(Model.EarSide, pair));
    }
}
