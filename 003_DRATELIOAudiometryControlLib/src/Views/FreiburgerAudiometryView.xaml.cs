/*
 * Gives the main grid a new Freiburger view model provider each time the data context changes to a
 * view model.
 */
using System.Windows.Controls;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.Views
{
    /// <summary>
    /// Freiburger speech audiogram with its score table below it.
    /// </summary>
    public partial class FreiburgerAudiometryView : UserControl
    {
        public FreiburgerAudiometryView()
        {
            InitializeComponent();
            DataContextChanged += (sender, args) =>
            {
                // A context that is null or not a BaseViewModel leaves the grid's earlier provider
                // in place.
                if (DataContext is BaseViewModel viewModel)
                {
                    MainGrid.DataContext = new FreiburgerAudiometryViewModelProvider(viewModel);
                }
            };
        }
    }
}
