using System;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for ReportSettingsPage.xaml
    /// </summary>
    public partial class ReportSettingsPage : ModulePage
    {
        public ReportSettingsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType => typeof(ReportSettingsPageViewModel);
    }
}
