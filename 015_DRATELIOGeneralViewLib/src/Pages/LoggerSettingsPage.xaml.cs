/*
 * Code-behind for the logging settings page. The constructor builds the markup, and ViewModelType
 * names LoggerSettingsPageViewModel as the type to use for its DataContext. The radio buttons show
 * the threshold level of the view model, and the checked one sets it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.Settings.Enums;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for LoggerSettingsPage.xaml
    /// </summary>
    public partial class LoggerSettingsPage : ModulePage
    {
        #region Construction
        /// <summary>
        /// Construction
        /// </summary>
        public LoggerSettingsPage()
        {
            // Loads the XAML, which creates the three threshold radio buttons and assigns their
            // named fields; until this runs, those fields are null.
            InitializeComponent();

            DataContextChanged += (sender, args) =>
            {
                if (args.NewValue is LoggerSettingsPageViewModel viewModel)
                {
                    viewModel.PropertyChanged += (s, e) => ShowThresholdLevel(viewModel);
                    ShowThresholdLevel(viewModel);
                }
            };
        }
        #endregion

        private LoggerSettingsPageViewModel ViewModel => DataContext as LoggerSettingsPageViewModel;

        private void ShowThresholdLevel(LoggerSettingsPageViewModel viewModel)
        {
            foreach (var radioButton in new[] { ThresholdLevelNormal, ThresholdLevelMedium, ThresholdLevelHeavy })
            {
                radioButton.IsChecked = viewModel.ThresholdLevel.Equals(radioButton.Content);
            }
        }

        private void ThresholdLevel_Checked(object sender, RoutedEventArgs e)
        {
            if (ViewModel != null)
            {
                ViewModel.ThresholdLevel = (ThresholdLevelEnum)((RadioButton)sender).Content;
            }
        }

        #region Properties
        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType
        {
            get { return typeof(LoggerSettingsPageViewModel); }
        }
        #endregion
    }
}
