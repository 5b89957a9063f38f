/*
 * Loads the reflex-decay form from XAML and handles its validity check boxes: clearing one writes
 * double.MaxValue into the matching value on the view model taken from DataContext.
 */
using DRATELIO.Simulation.TestDataGenerator.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace DRATELIO.Simulation.TestDataGenerator.Views
{
    /// <summary>
    /// Interaktionslogik für SharedReflexDecayFormView.xaml
    /// </summary>
    public partial class SharedReflexDecayFormView : UserControl
    {
        public SharedReflexDecayFormView()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Null when DataContext is unset or holds another type, so the handler checks it first.
        /// </summary>
        private ReflexDecayFormViewModel ViewModel => this.DataContext as ReflexDecayFormViewModel;

        private void HasValidData_CheckBox_OnChange(object sender, RoutedEventArgs e)
        {
            CheckBox senderCheckBox = sender as CheckBox;
            bool? isChecked = senderCheckBox?.IsChecked;
            // An IsChecked of null counts as cleared; checking a box returns early and changes
            // nothing.
            bool targetedUncheckSender = senderCheckBox != null && isChecked != true;
            if (!targetedUncheckSender)
            {
                return;
            }

            if (this.ViewModel == null)
            {
                return;
            }

            // nameof ties each case to a field named in XAML, so renaming that field breaks the
            // build instead of skipping the case.
            switch (senderCheckBox.Name)
            {
                case nameof(this.Pressure_HasValidData_CheckBox):
                    this.ViewModel.Pressure = double.MaxValue;
                    break;
                case nameof(this.Level_HasValidData_CheckBox):
                    this.ViewModel.Level = double.MaxValue;
                    break;
                default:
                    break;
            }
        }
    }
}
