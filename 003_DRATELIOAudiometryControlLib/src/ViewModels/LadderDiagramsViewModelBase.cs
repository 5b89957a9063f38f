/*
 * Base for a group of ladder diagrams shown together with a shared legend, header, header brush
 * and frequency axis title. Create picks the concrete group from the view model. An ABLB
 * TestDataViewModel gives an AblbLadderDiagramsViewModel, an MlbAudiometryCollectionViewModel
 * gives an MlbLadderDiagramsViewModel, and anything else gives null.
 */
using DRATELIO.TranslationLib;
using System.Collections.Generic;
using System.Windows.Media;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Audiometry.Legend;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class LadderDiagramsViewModelBase
	{
		/// <summary>
		/// Built on every read, so the title follows the current language, as "frequency text [unit
		/// text]".
		/// </summary>
		public string LocalizedXAxisTitle => $"{LanguageReader.Instance.GetString(StringIDEnum.IDS_X_TITLE_FREQUENCY)} [{LanguageReader.Instance.GetString(StringIDEnum.IDS_UNIT_HZ)}]";

		public AudiogramLegendViewModel AudiogramLegendViewModel { get; protected set; }

		public List<LadderDiagramViewModelBase> LadderDiagramViewModels { get; protected set; }

		public string Header { get; protected set; }

		public Brush HeaderBrush { get; protected set; }


		public static LadderDiagramsViewModelBase Create(BaseViewModel viewModel)
		{
			switch (viewModel)
			{
				case TestDataViewModel t when MeasurementTypeEnum.ABLB == t.MeasurementType: return new AblbLadderDiagramsViewModel(t);
				case MlbAudiometryCollectionViewModel m: return new MlbLadderDiagramsViewModel(m);
			}

			return null;
		}

		/// <summary>
		/// Forwards the scaling to every diagram. LadderDiagramViewModels is not initialised here,
		/// so the subclass constructor must set it before this is called.
		/// </summary>
		public void UpdateScaling(double size, double strokeThickness)
		{
			LadderDiagramViewModels.ForEach(a => a.UpdateScaling(size, strokeThickness));
		}
	}
}
