/*
 * Creates a fresh tone decay diagram model each time the data context becomes a
 * ToneDecayAudiometryViewModel, and passes later plot size changes on to that model's scale
 * update.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;

namespace DRATELIO.AudiometryControlLib.Views;

public partial class ToneDecayAudiometryView
{
    public ToneDecayAudiometryView()
    {
        InitializeComponent();
        DataContextChanged += (_, _) => UpdatePlotModel();
    }

    private void UpdatePlotModel()
    {
        if (DataContext is ToneDecayAudiometryViewModel toneDecayAudiometryViewModel)
        {
            MainPlotView.Model = new ToneDecayDiagramViewModel(toneDecayAudiometryViewModel);
        }
    }

    private void OnPlotSizeChanged(object sender, SizeChangedEventArgs e)
    {
        // Size changes that arrive while the plot has no tone decay model are ignored.
        if (MainPlotView.Model is ToneDecayDiagramViewModel viewModel)
        {
            viewModel.UpdateScales(e.NewSize);
        }
    }
}
