using System;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for ExportSettingsPage.xaml
    /// </summary>
    public partial class ExportSettingsPage : ModulePage
    {
        public ExportSettingsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType => typeof(ExportSettingsPageViewModel);
    }
}
