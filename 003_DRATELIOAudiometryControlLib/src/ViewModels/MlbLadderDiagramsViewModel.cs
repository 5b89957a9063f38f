/*
 * Builds the MLB ladder diagram set for one ear. It creates four diagrams from the collection's
 * models, takes the legend from the device view model, and takes the header text and brush from
 * the collection view model.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class MlbLadderDiagramsViewModel : LadderDiagramsViewModelBase
	{
		public MlbLadderDiagramsViewModel(MlbAudiometryCollectionViewModel mlbAudiometryCollectionViewModel)
		{
			LadderDiagramViewModels = CreateMlbLadderDiagramViewModels(mlbAudiometryCollectionViewModel).ToList();
			AudiogramLegendViewModel = mlbAudiometryCollectionViewModel.DeviceViewModel.LegendViewModel;
			Header = mlbAudiometryCollectionViewModel.LocalizedEarSide;
			HeaderBrush = mlbAudiometryCollectionViewModel.ColorBrush;
		}

		private IEnumerable<LadderDiagramViewModelBase> CreateMlbLadderDiagramViewModels(
			MlbAudiometryCollectionViewModel mlbAudiometryCollectionViewModel)
		{
			// One placeholder without threshold pairs is shared by every slot that has no model,
			// so fewer than four models still give four diagrams.
			var nullMlb = new Mlb
			{
				EarSide = mlbAudiometryCollectionViewModel.EarSide,
				ThresholdPairs = new ThresholdPair[0]
			};

			// The count is fixed at four, so models beyond the fourth are not shown, and only the
			// first diagram shows the y axis. As an iterator, this runs once, when ToList is
			// called in the constructor.
			for (var i = 0; i < 4; i++)
			{
				yield return new MlbLadderDiagramViewModel(
					mlbAudiometryCollectionViewModel.Models.ElementAtOrDefault(i) ?? nullMlb,
					i == 0);
			}
		}
	}
}
