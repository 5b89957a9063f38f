/*
 * Reflex stack rendering whose headline is the localized reflex display name; everything else
 * comes from the base stack.
 */
using DRATELIO.Common.TestData.Interface;
using DRATELIO.TranslationLib;

namespace DRATELIO.MeasurementViewModels.Rendering
{
    public class ReflexStackViewModel : MeasurementCollectionStackViewModel
    {
        public ReflexStackViewModel(ITestData testData) : base(testData)
        {
        }

        public override string Headline => LanguageReader.Instance.GetString(StringIDEnum.ReflexDisplayName);
    }
}
