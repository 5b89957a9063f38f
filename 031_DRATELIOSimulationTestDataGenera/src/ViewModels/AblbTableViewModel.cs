/*
 * Wraps one ABLB measurement for display as a localized frequency caption and one row view model
 * per intensity pair.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
	/// <summary>
	/// Defines a table view model for the ABLB visualization.
	/// </summary>
	public class AblbTableViewModel
	{
		internal Ablb Model { get; }

        public AblbTableViewModel(Ablb ablb)
        {
            Model = ablb;
            // This stores a lazy query, so every enumeration makes new row objects from the
            // model's current pairs.
            IntensityPairTableViewModel = GetIntensityPairTableViewModel();
        }

        public string LocalizedFrequency
        {
            // For a frequency of 1000, this joins the localized frequency label, 1000 and the
            // localized Hz unit, separated by spaces.
            get { return $"{LanguageReader.Instance.GetString(StringIDEnum.Common_Frequency)} {Model.Frequency} {LanguageReader.Instance.GetString(StringIDEnum.SID_Hz)}"; }
        }

        public IEnumerable<IntensityPairTableViewModel> IntensityPairTableViewModel { get; }

        protected IEnumerable<IntensityPairTableViewModel> GetIntensityPairTableViewModel()
        {
            // A null interchange flag on the model counts as false.
            return Model.IntensityPairs.Select(intensityPair => new IntensityPairTableViewModel(intensityPair, Model.ShowEarSidesInterchanged ?? false));
        }
	}
}
