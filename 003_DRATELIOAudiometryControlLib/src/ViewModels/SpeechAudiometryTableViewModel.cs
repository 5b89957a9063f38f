/*
 * Builds a score table from a test data view model by combining the speech audiometry tests of
 * both sides and turning each score into a row. The rows are then sorted by score Index, so the
 * rows of the two ears are interleaved in index order. Create is the only way to make an instance
 * and returns null for anything that is not a test data view model.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.GuiViewModels.DataTable;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    /// <summary>
    /// Table of the scores of a speech audiometry test, both ears in one list ordered as measured.
    /// </summary>
    public class SpeechAudiometryTableViewModel : BaseViewModel
    {
        private SpeechAudiometryTableViewModel(IEnumerable<ScoreViewModel> scoreViewModels)
        {
            // Sorting happens once, here, and the list is then fixed; rows with equal Index keep
            // the order in which they were merged.
            ScoreViewModels = scoreViewModels.OrderBy(s => s.Index).ToList();
        }

        public string Header { get; } = LanguageReader.Instance.GetString(StringIDEnum.lblTableHeaderLeftRightRear);

        public Brush HeaderBrush { get; } = EarSideBrushes.Both;

        public IReadOnlyList<ScoreViewModel> ScoreViewModels { get; }

        /// <summary>
        /// A new array is built on each read, so the header texts come from the language reader at
        /// that moment.
        /// </summary>
        public IReadOnlyList<TableHeaderViewModel> LocalizedTableHeaders => new[]
        {
            new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.WordMeasuringListHeader), null),
            new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PROTOCOL_LEVEL), null),
            new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PROTOCOL_NOISE_LEVEL), null),
            new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.IDS_PERCENT), null)
        };

        public static SpeechAudiometryTableViewModel Create(BaseViewModel viewModel)
        {
            if (!(viewModel is TestDataViewModel testDataViewModel)) return null;

            // A side that is missing or is not a speech audiometry collection adds no tests.
            var lhsViewModels = (testDataViewModel.LhsViewModel as SpeechAudiometryCollectionViewModel)?.SpeechAudiometryViewModels
                                ?? Enumerable.Empty<SpeechAudiometryViewModel>();
            var rhsViewModels = (testDataViewModel.RhsViewModel as SpeechAudiometryCollectionViewModel)?.SpeechAudiometryViewModels
                                ?? Enumerable.Empty<SpeechAudiometryViewModel>();
            // Every score becomes a row that carries the ear side, conduction type, condition and
            // sub-measurement type of the test it belongs to.
            return new SpeechAudiometryTableViewModel(lhsViewModels.Merge(rhsViewModels).SelectMany(
                a => a.Scores,
                (a, score) => new ScoreViewModel(score, a.EarSide, a.ConductionType, a.Condition, a.SubMeasurementType)));
        }
    }
}
