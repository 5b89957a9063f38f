/*
 * Scales the speech audiometry chart's markers and legend whenever the view size changes, and
 * binds the inner grid to an audiogram view model provider built from the incoming view model. The
 * marker scale is driven by the plot control's actual height, not by the size passed to
 * UpdateChildren.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views;

/// <summary>
///     Interaktionslogik für SpeechAudiometryDiagramView.xaml
/// </summary>
public partial class SpeechAudiometryDiagramView : AudiogramViewBase
{
    public SpeechAudiometryDiagramView()
    {
        InitializeComponent();
    }

    protected override void UpdateChildren(Size viewSize)
    {
        UpdateMarkerScale(PlotControl.ActualHeight);
        UpdateLegendScale();
    }

    protected override void CreateViewModelProvider(BaseViewModel viewModel)
    {
        ViewModelProvider = new AudiogramViewModelProvider(viewModel);
        MainGrid.DataContext = ViewModelProvider;
    }

    private void UpdateMarkerScale(double plotViewHeight)
    {
        // Both factors are linear in height: at 600 they are 1 and 2.2; at 400, breit = 1 - 0.0016
        // * 200 = 0.68 and hoch = 2.2 - 0.0026 * 200 = 1.68; taller plots give larger factors.
        double breit = 1 - 0.0016 * (600 - plotViewHeight);
        double hoch = 2.2 - 0.0026 * (600 - plotViewHeight);
        ViewModelProvider?.Resizer?.UpdateMarkerScale(breit, hoch);
    }

    private void UpdateLegendScale()
    {
        ViewModelProvider.Resizer.UpdateLegendScale(IsOffscreenRendering);
    }
}
