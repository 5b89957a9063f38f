using System;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for IntegrationSettingsPage.xaml
    /// </summary>
    public partial class IntegrationSettingsPage : ModulePage
    {
        public IntegrationSettingsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType => typeof(IntegrationSettingsPageViewModel);
    }
}
