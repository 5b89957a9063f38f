/*
 * Builds the rows of the Freiburger speech-audiometry score table from a test record. Create
 * accepts any view model but only handles a TestDataViewModel. It takes that record's left and
 * right speech audiometry collections and turns each score of each Freiburger measurement into one
 * row that also carries the measurement's ear, conduction, condition, sub-measurement type and SRT
 * model. Rows failing IsValid are dropped and the rest are ordered by Index. CondenseNumbers then
 * keeps, for each SRT model, only the row at that model's ReferenceIndex.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.GuiViewModels.DataTable;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
	public class FreiburgerAudiometryTableViewModel : BaseViewModel
	{
		/// <summary>
		/// Private, so instances come only from Create with ScoreViewModels already filled.
		/// </summary>
		private FreiburgerAudiometryTableViewModel()
		{
		}

		public ObservableCollection<FreiburgerScoreViewModel> ScoreViewModels { get; private set; }

		public bool HasScores => ScoreViewModels.Any();

		/// <summary>
		/// A new array is built on every read, so the seven column headers follow the language
		/// currently set in LanguageReader.
		/// </summary>
		public IReadOnlyList<TableHeaderViewModel> LocalizedTableHeaders => new[]
		{
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PROTOCOL_QUIET), null),
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PROTOCOL_NOISE_LEVEL), null),
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_DATA_NUMBER), null),
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_FREIBURGER_PERCENTAGE), null),
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PROTOCOL_LEVEL), null),
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_SHORT_EQUALITY), null),
			new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PROTOCOL_REMARK), null)
		};


		/// <summary>
		/// Returns null for any view model that is not a TestDataViewModel, so callers must expect
		/// no table.
		/// </summary>
		public static FreiburgerAudiometryTableViewModel Create(BaseViewModel viewModel)
		{
			switch (viewModel)
			{
				case TestDataViewModel testDataViewModel: return Create(testDataViewModel);
			}

			return null;
		}

		private static FreiburgerAudiometryTableViewModel Create(TestDataViewModel testDataViewModel)
		{
			var lhsSpeechAudiometryCollectionViewModel = testDataViewModel
				.LhsViewModel as SpeechAudiometryCollectionViewModel;
			var speechAudiometryCollectionViewModel = testDataViewModel
				.RhsViewModel as SpeechAudiometryCollectionViewModel;

			// RhsViewModel must be a SpeechAudiometryCollectionViewModel, because it is read
			// without a null check on both branches; the left side is merged in only when it is
			// one too.
			var scoreViewModels = (lhsSpeechAudiometryCollectionViewModel == null
					? speechAudiometryCollectionViewModel.SpeechAudiometryViewModels
					: lhsSpeechAudiometryCollectionViewModel
						.SpeechAudiometryViewModels.Merge(speechAudiometryCollectionViewModel.SpeechAudiometryViewModels))
				.OfType<FreiburgerAudiometryViewModel>()
				.SelectMany(
					a => a.Scores,
					(a, score) => new FreiburgerScoreViewModel(
						score,
						a.EarSide,
						a.ConductionType,
						a.Condition,
						a.SubMeasurementType,
						a.FreiburgerSrt));

			return new FreiburgerAudiometryTableViewModel
			{
				ScoreViewModels = new ObservableCollection<FreiburgerScoreViewModel>(
					CondenseNumbers(
						scoreViewModels
							.Where(f => f.IsValid)
							.OrderBy(s => s.Index)))
			};
		}

		/// <summary>
		/// Example: three rows share one SRT model whose ReferenceIndex is 2, with Indexes 1, 2 and
		/// 3; only the row with Index 2 remains. Rows with another model or with no model are
		/// untouched, and the order of the survivors is kept.
		/// </summary>
		private static IEnumerable<FreiburgerScoreViewModel> CondenseNumbers(
			IEnumerable<FreiburgerScoreViewModel> scoreViewModels)
		{
			var result = scoreViewModels.ToList();
			// Matching uses the SRT model and Index rather than the row objects. The input is a
			// lazy query, so each enumeration creates new row objects, and the rows in result
			// differ from the ones looped over here.
			foreach (var freiburgerScoreViewModel in
				scoreViewModels.Where(f => f.IsValidNumbers).ToList())
				result.RemoveAll(
					f => f.FreiburgerSrtModel == freiburgerScoreViewModel.FreiburgerSrtModel
					     && f.Index != freiburgerScoreViewModel.FreiburgerSrtModel.ReferenceIndex);

			return result;
		}
	}
}
