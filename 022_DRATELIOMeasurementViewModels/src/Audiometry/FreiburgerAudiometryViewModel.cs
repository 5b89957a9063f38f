/*
 * Speech-test view model that also exposes the Freiburger SRT result, copied once from the model
 * when it is built.
 */
using DRATELIO.Common.TestData.Audiometry;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class FreiburgerAudiometryViewModel : SpeechAudiometryViewModel
    {
        public FreiburgerAudiometryViewModel(Freiburger freiburgerAudiometry)
            : base(freiburgerAudiometry)
        {
            this.FreiburgerSrt = freiburgerAudiometry.FreiburgerSrt;
        }

        public FreiburgerSrt FreiburgerSrt { get; }
    }
}
