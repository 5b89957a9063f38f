/*
 * Builds the plot items for an audiogram. Speech scores become either a Freiburger item or a plain
 * score item, chosen by the view model's runtime type. Tone thresholds become threshold items that
 * copy their ear side, color, conduction, condition and sub-measurement type from the owning tone
 * item's view model.
 */
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Interfaces;

namespace DRATELIO.AudiometryControlLib.Class
{
    public static class AudiogramItemFactory
    {
        public static IAudiogramItem Get(SpeechAudiometryViewModel speechAudiometryViewModel, Score score) 
        {
            switch (speechAudiometryViewModel)
            {
                // Freiburger view models are matched first because they also carry a speech
                // reception threshold, which the plain score item has no slot for. Every other
                // speech view model falls to the default branch.
                case FreiburgerAudiometryViewModel freiburgerViewModel:
                    return new FreiburgerItem(score, freiburgerViewModel.FreiburgerSrt, freiburgerViewModel.EarSide,
                        freiburgerViewModel.ConductionType, freiburgerViewModel.Condition, freiburgerViewModel.SubMeasurementType);
                default:
                    return new ScoreItem(score, speechAudiometryViewModel.EarSide, speechAudiometryViewModel.ConductionType,
                        speechAudiometryViewModel.Condition, speechAudiometryViewModel.SubMeasurementType);
            }
        }

        public static IAudiogramItem Get(ToneAudiometryItem toneAudiometryItem, ThresholdViewModel thresholdViewModel)
        {
            return new ThresholdItem(thresholdViewModel)
            {
                EarSide = toneAudiometryItem.ViewModel.EarSide,
                Color = toneAudiometryItem.ViewModel.Color,
                ConductionType = toneAudiometryItem.ViewModel.ConductionType,
                SubMeasurementType = toneAudiometryItem.ViewModel.SubMeasurementType,
                Condition = toneAudiometryItem.ViewModel.Condition
            };
        }
    }
}
