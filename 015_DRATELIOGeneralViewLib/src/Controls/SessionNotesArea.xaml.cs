using System.Windows.Controls;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.ViewModelsLib;
using DRATELIO.ObviNor.ContentControls.Editor;
using System.Media;
using System.Windows;
using System.ComponentModel;

namespace DRATELIO.GeneralViewLib.Controls
{
    /// <summary>
    /// Interaction logic for SessionNotesArea.xaml
    /// </summary>
    public partial class SessionNotesArea : UserControl
    {
        public SessionNotesArea()
        {
            this.InitializeComponent();

            DataContextChanged += (sender, eventArgs) =>
            {
                UpdateCurrentSessionViewModel();
            };
        }

        private SessionViewModel ViewModel => this.DataContext as SessionViewModel;

        /// <summary> the currently connected session, needed to detach from its events </summary>
        private SessionViewModel CurrentSessionViewModel { get; set; }

        /// <summary>
        /// updates the Document that is shown based on the new content
        /// </summary>
        private void UpdateCurrentSessionViewModel()
        {
            if (this.ViewModel is not null)
            {
                if (this.CurrentSessionViewModel is not null)
                {
                    this.CurrentSessionViewModel.PropertyChanged -= this.CurrentSessionViewModel_PropertyChanged;
                }
                this.CurrentSessionViewModel = this.ViewModel;
                this.Editor.Document = CurrentSessionViewModel.Notes;
                this.Editor.IsDocumentModified = this.CurrentSessionViewModel.AreNotesModified;
                this.CurrentSessionViewModel.PropertyChanged += this.CurrentSessionViewModel_PropertyChanged;
            }
        }

        private void CurrentSessionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if ("Notes" == eventArgs.PropertyName)
            {
                this.Editor.Document = this.CurrentSessionViewModel.Notes;
            }
            if("AreNotesModified" == eventArgs.PropertyName)
            {
                this.Editor.IsDocumentModified = this.CurrentSessionViewModel.AreNotesModified;
            }
        }

        /// <summary>
        /// called by the Editor if the text has been changed. Sets the AreNotesModified flag in the ViewModel 
        /// </summary>
        private void Editor_TextHasChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            CurrentSessionViewModel.AreNotesModified = true;
        }
    }
}
