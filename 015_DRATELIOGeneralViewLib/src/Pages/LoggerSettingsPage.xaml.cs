/*
 * Code-behind for the logging settings page. The constructor builds the markup, and ViewModelType
 * names LoggerSettingsPageViewModel as the type to use for its DataContext.
 */
using System;
using System.Windows;
using DRATELIO.GuiViewModels.Pages;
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
        }
        #endregion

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
