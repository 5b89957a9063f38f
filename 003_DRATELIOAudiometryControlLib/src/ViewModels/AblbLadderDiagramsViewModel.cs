/*
 * Gathers every ABLB result from both sides of a test and turns each one into a ladder diagram.
 * The group shares a single legend and uses a localized ABLB header in the both-sides brush.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.TranslationLib;

namespace DRATELIO.AudiometryControlLib.ViewModels;

public class AblbLadderDiagramsViewModel : LadderDiagramsViewModelBase
{
    public AblbLadderDiagramsViewModel(TestDataViewModel testDataViewModel)
    {
        IEnumerable<AblbAudiometryViewModel> ablbViewModels =
            testDataViewModel.BothSidesViewModel.OfType<AblbAudiometryViewModel>();

        // The legend is taken from the first ABLB result's device; when there are no results it
        // stays null and the diagram list is empty.
        AudiogramLegendViewModel = ablbViewModels.FirstOrDefault()?.DeviceViewModel.LegendViewModel;

        LadderDiagramViewModels = CreateAblbLadderDiagramViewModels(ablbViewModels).ToList();

        Header = LanguageReader.Instance.GetString(StringIDEnum.ID_ABLB, false);
        HeaderBrush = EarSideBrushes.Both;
    }

    private IEnumerable<LadderDiagramViewModelBase> CreateAblbLadderDiagramViewModels(
        IEnumerable<AblbAudiometryViewModel> ablbAudiometryViewModels)
        => ablbAudiometryViewModels.Select((viewModel, index) => new AblbLadderDiagramViewModel(viewModel, index == 0));
}
