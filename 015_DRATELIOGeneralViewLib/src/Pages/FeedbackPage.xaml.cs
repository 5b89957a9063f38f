using System;
using DRATELIO.GuiViewModels.Pages;

namespace DRATELIO.GeneralViewLib.Pages
{
    /// <summary>
    /// Interaction logic for FeedbackPage.xaml
    /// </summary>
    public partial class FeedbackPage : ModulePage
    {
        public FeedbackPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Gets type of the view model which can be assigned as DataContext
        /// </summary>
        public override Type ViewModelType => typeof(FeedbackPageViewModel);
    }
}
