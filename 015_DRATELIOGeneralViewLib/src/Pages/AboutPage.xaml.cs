using System;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for AboutPage.xaml
    /// </summary>
    public partial class AboutPage : ModulePage
    {
        public AboutPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType => typeof(AboutPageViewModel);
    }
}
