/*
 * Sets the view model's Decay to double.MaxValue when the decay valid-data check box is cleared.
 */
using System.Windows;
using System.Windows.Controls;
using DRATELIO.Simulation.TestDataGenerator.ViewModels;

namespace DRATELIO.Simulation.TestDataGenerator.Views {
    /// <summary>
    /// Interaction logic for ReflexDecayFormView.xaml
    /// </summary>
    public partial class ReflexDecayFormView : ContentControl {
        /// <summary>
        /// Null if DataContext is not a ReflexDecayFormViewModel, which makes the handler below do
        /// nothing.
        /// </summary>
        private ReflexDecayFormViewModel ViewModel => this.DataContext as ReflexDecayFormViewModel;

        public ReflexDecayFormView() {
            InitializeComponent();
        }

        private void HasValidData_CheckBox_OnChange(object sender, RoutedEventArgs e) {
            CheckBox checkBox = sender as CheckBox;
            // IsChecked is nullable, so an indeterminate (null) state passes this guard and resets
            // the value just as unchecked does.
            if (checkBox == null || checkBox.IsChecked == true) return;
            if (this.ViewModel == null) return;

            // Matching on the control name lets further check boxes share this handler; any name
            // without a case is ignored.
            switch (checkBox.Name) {
                case nameof(Decay_HasValidData_CheckBox):
                    ViewModel.Decay = double.MaxValue;
                    break;
            }
        }
    }
}
