using System;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.Sessions.Pages
{
    /// <summary>
    /// Shows the view of a settings page that is made from a view.
    /// </summary>
    public partial class ViewSettingsPage : ModulePage
    {
        public ViewSettingsPage()
        {
            InitializeComponent();
        }

        public override Type ViewModelType => typeof(ViewSettingsPageViewModel);
    }
}
