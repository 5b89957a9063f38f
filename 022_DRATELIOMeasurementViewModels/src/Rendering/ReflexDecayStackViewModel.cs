/*
 * Builds the reflex decay headline from the localized decay title, appending the localized reflex
 * mode when the test data is filtered to ipsi or contra.
 */
using DRATELIO.Common.TestData.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Rendering
{
    public class ReflexDecayStackViewModel : MeasurementCollectionStackViewModel
    {
        public ReflexDecayStackViewModel(ITestData testData) : base(testData)
        {
        }

        public override string Headline
        {
            get
            {
                switch (TestDataViewModel.MeasurementFilterType)
                {
                    case MeasurementFilterTypeEnum.Ipsi:
                    case MeasurementFilterTypeEnum.Contra:
                        // With filter Ipsi or Contra the result is the decay title, a space, then
                        // LocalizedReflexMode; any other filter gives the title alone.
                        return LanguageReader.Instance?.GetString(StringIDEnum.DecayActive) + " " + TestDataViewModel.LocalizedReflexMode;
                    default:
                        return LanguageReader.Instance.GetString(StringIDEnum.DecayActive);
                }
            }
        }
    }
}
