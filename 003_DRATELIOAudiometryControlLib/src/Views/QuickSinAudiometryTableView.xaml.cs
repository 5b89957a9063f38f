/*
 * Rebinds the main grid to a QuickSIN table model created from each new data context.
 */
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Table of the QuickSIN results of a test.
    /// </summary>
    public partial class QuickSinAudiometryTableView : UserControl
    {
        public QuickSinAudiometryTableView()
        {
            InitializeComponent();
            // Whatever Create returns, null included, replaces the grid's data context.
            DataContextChanged += (sender, args) => MainGrid.DataContext = QuickSinAudiometryTableViewModel.Create(DataContext as BaseViewModel);
        }
    }
}
