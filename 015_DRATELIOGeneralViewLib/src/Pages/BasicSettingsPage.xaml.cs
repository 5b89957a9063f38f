using System;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for BasicSettingsPage.xaml
    /// </summary>
    public partial class BasicSettingsPage : ModulePage
    {
        public BasicSettingsPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType => typeof(BasicSettingsPageViewModel);
    }
}
