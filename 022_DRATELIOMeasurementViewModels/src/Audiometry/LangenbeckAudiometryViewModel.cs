/*
 * Tone-test view model for a Langenbeck test that reports itself as the Atb measurement type and
 * passes false as the base constructor's second argument.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class LangenbeckAudiometryViewModel : ToneAudiometryViewModel
    {
        public LangenbeckAudiometryViewModel(Langenbeck langenbeckAudiometry)
            : base(langenbeckAudiometry, false)
        { }

        public override MeasurementTypeEnum MeasurementType => MeasurementTypeEnum.Atb;
    }
}
