/*
 * Shows reflex decay results in side-by-side ipsilateral and contralateral list boxes and mirrors
 * the collection view model's current ipsi or contra item into them. The view model comes from the
 * data context, and each new one gets the change handler and is asked to select its first reflex
 * decay measurement.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.MeasurementViewModels.Impedance;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.ImpedanceControlLib.Views
{
    public partial class ReflexDecayCollectionView : ContentControl
    {
        public ReflexDecayCollectionView()
        {
            InitializeComponent();
            DataContextChanged += (_, args) =>
            {
                // Unhooks the old view model so it stops driving this view.
                if (args.OldValue is ImpedanceCollectionViewModel oldViewModel)
                {
                    oldViewModel.PropertyChanged -= ViewModel_PropertyChanged;
                }
                if (ViewModel != null)
                {
                    ViewModel.SelectFirstMeasurement<ReflexDecayViewModel>();
                    ViewModel.PropertyChanged += ViewModel_PropertyChanged;
                }
            };
        }

        /// <summary>
        /// Null when the data context is not an ImpedanceCollectionViewModel.
        /// </summary>
        ImpedanceCollectionViewModel ViewModel => DataContext as ImpedanceCollectionViewModel;

        private void ViewModel_PropertyChanged(
            object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {

            switch (e.PropertyName)
            {
                case nameof(ImpedanceCollectionViewModel.StimulusFilter):
                    ViewModel.SelectFirstMeasurement<ReflexDecayViewModel>();
                    break;
                case nameof(ImpedanceCollectionViewModel.CurrentIpsiViewModel):
                    Panel_IPSI.SelectedItem = ViewModel?.CurrentIpsiViewModel;
                    // At most one panel shows a selection: contra keeps its item only while no
                    // ipsi item is current.
                    Panel_CONTRA.SelectedItem = (ViewModel?.CurrentIpsiViewModel is null)
                        ? ViewModel?.CurrentContraViewModel
                        : null;
                    break;
                case nameof(ImpedanceCollectionViewModel.CurrentContraViewModel):
                    Panel_IPSI.SelectedItem = (ViewModel?.CurrentContraViewModel is null)
                        ? ViewModel?.CurrentIpsiViewModel
                        : null;
                    Panel_CONTRA.SelectedItem = ViewModel?.CurrentContraViewModel;
                    break;
            }

        }
    }
}
