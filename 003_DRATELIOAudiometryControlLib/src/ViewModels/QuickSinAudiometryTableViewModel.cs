/*
 * Supplies a table view with the QuickSin results taken from a test data view model's both-sides
 * collection, plus a translated header and five column headers. Instances come only from Create,
 * which checks the input type before the private constructor runs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.DataTable;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    public class QuickSinAudiometryTableViewModel : BaseViewModel
    {
        public string Header { get; } = LanguageReader.Instance.GetString(StringIDEnum.lblTableHeaderLeftRightRear);

        public Brush HeaderBrush { get; } = EarSideBrushes.Both;

        private QuickSinAudiometryTableViewModel(TestDataViewModel testDataViewModel)
        {
            // OfType is deferred, so the property filters BothSidesViewModel anew on each
            // enumeration instead of holding a snapshot, and items of other types are skipped.
            QuickSinViewModels = testDataViewModel.BothSidesViewModel.OfType<QuickSinViewModel>();
        }

        public IEnumerable<QuickSinViewModel> QuickSinViewModels { get; }

        public IReadOnlyList<TableHeaderViewModel> LocalizedTableHeaders
        {
            // A new array is built on every read, so the header texts are looked up from
            // LanguageReader each time.
            get => new[]
            {
                new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.WordMeasuringListHeader), null, " "),
                new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.lblHeadingSLRatio), LanguageReader.Instance.GetString(StringIDEnum.db), " "),
                new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.lblSentLevel), LanguageReader.Instance.GetString(StringIDEnum.lblLevelUnit), " "),
                new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.WordUncorrectWords), null, " "),
                new TableHeaderViewModel(LanguageReader.Instance.GetString(StringIDEnum.lblCorrectWords), null, " ")
            };
        }

        public static QuickSinAudiometryTableViewModel Create(BaseViewModel viewModel)
        {
            // Any input that is not a TestDataViewModel, null included, yields null rather than an
            // exception.
            if (!(viewModel is TestDataViewModel testDataViewModel)) return null;
            return new QuickSinAudiometryTableViewModel(testDataViewModel);
        }
    }
}
