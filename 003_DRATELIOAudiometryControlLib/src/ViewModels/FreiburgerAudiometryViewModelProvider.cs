/*
 * Supplies the parts of a Freiburger printout: the speech audiogram plot from the base provider, a
 * score table built from the same view model, and the share of height left for that table.
 */
using System;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class FreiburgerAudiometryViewModelProvider : AudiogramViewModelProvider
	{
		public FreiburgerAudiometryViewModelProvider(BaseViewModel viewModel) : base(viewModel)
		{
			TableViewModel = FreiburgerAudiometryTableViewModel.Create(viewModel);

			// Reference height r is the single-printout height minus 60, and the ratio is (current
			// height − r) / r, capped at 1 but not floored. Example: printout 1060 and current
			// 1500 give r = 1000 and a ratio of 0.5; a current height below r gives a negative
			// value.
			var tableHeightOrg = RenderSizeProvider.SingleFreiburgerAudiogramPrintoutSize.Height - 60;
			RelativeTableHeight = Math.Min(1.0, (RenderSizeProvider.GetSize().Height - tableHeightOrg) / tableHeightOrg);
		}


		public SpeechAudiogramViewModel PlotViewModel => SpeechAudiogramViewModel;

		public FreiburgerAudiometryTableViewModel TableViewModel { get; }

		public double RelativeTableHeight { get; }
	}
}
