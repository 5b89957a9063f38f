/*
 * Builds a table view model from any BaseViewModel set as DataContext and puts it on the inner
 * grid, and switches the table font between two sizes depending on the table's width.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views;

/// <summary>
///     Interaktionslogik für SpeechAudiometryTableView.xaml
/// </summary>
public partial class SpeechAudiometryTableView
{
    public static readonly DependencyProperty TableFontSizeProperty = DependencyProperty.Register(nameof(TableFontSize),
        typeof(double),
        typeof(SpeechAudiometryTableView),
        new PropertyMetadata(16d));

    public SpeechAudiometryTableView()
    {
        InitializeComponent();
        // The grid's model is rebuilt on every DataContext change; a context that is not a
        // BaseViewModel leaves the previous grid model in place.
        DataContextChanged += (sender, eventArgs) => UpdateViewModel();
    }

    public double TableFontSize
    {
        get => (double)GetValue(TableFontSizeProperty);
        set => SetValue(TableFontSizeProperty, value);
    }

    private void UpdateViewModel()
    {
        if (DataContext is BaseViewModel viewModel)
        {
            MainGrid.DataContext = SpeechAudiometryTableViewModel.Create(viewModel);
        }
    }
    
    /// <summary>
    /// A width of 699 gives 12 and 700 or more gives 16, the same as the registered default.
    /// </summary>
    private void OnTableSizeChanged(object sender, SizeChangedEventArgs e)
        => TableFontSize = e.NewSize.Width < 700 ? 12 : 16;
}
