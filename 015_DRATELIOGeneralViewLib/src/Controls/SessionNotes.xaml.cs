/*
 * Shows the notes of the current SessionViewModel in a rich text editor and keeps the two in step.
 * DataContext changes rebind the editor, view-model notifications update its document and modified
 * flag, and any edit marks the notes as modified.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using DRATELIO.GuiViewModels.Navigation;

namespace DRATELIO.GeneralViewLib.Controls
{
    /// <summary>
    /// UserControl for the session notes editor
    /// </summary>
    public partial class SessionNotes : UserControl
    {
        public SessionNotes()
        {
            this.InitializeComponent();

            this.DataContextChanged += (sender, eventArgs) => { UpdateCurrentSessionViewModel(); };
        }

        private SessionViewModel ViewModel => this.DataContext as SessionViewModel;

        private SessionViewModel CurrentSessionViewModel { get; set; }

        private void UpdateCurrentSessionViewModel()
        {
            // A DataContext that is not a SessionViewModel is ignored, leaving the previous
            // session attached.
            if (this.ViewModel != null)
            {
                // Detaching from the previous session stops its notifications from overwriting the
                // editor after a switch.
                if (this.CurrentSessionViewModel != null)
                    this.CurrentSessionViewModel.PropertyChanged -= this.CurrentSessionViewModel_PropertyChanged;

                this.CurrentSessionViewModel = this.ViewModel;
                Editor.Document = this.CurrentSessionViewModel.Notes;
                Editor.IsDocumentModified = this.CurrentSessionViewModel.AreNotesModified;

                this.CurrentSessionViewModel.PropertyChanged += this.CurrentSessionViewModel_PropertyChanged;
            }
        }

        /// <summary>
        /// Only Notes and AreNotesModified are handled; other properties are ignored.
        /// </summary>
        private void CurrentSessionViewModel_PropertyChanged(object sender, PropertyChangedEventArgs eventArgs)
        {
            if (nameof(this.CurrentSessionViewModel.Notes) == eventArgs.PropertyName)
            {
                Editor.Document = this.CurrentSessionViewModel.Notes;
            }

            if (nameof(this.CurrentSessionViewModel.AreNotesModified) == eventArgs.PropertyName)
            {
                Editor.IsDocumentModified = this.CurrentSessionViewModel.AreNotesModified;
            }
        }

        /// <summary>
        /// Any text change sets AreNotesModified to true; this relies on a SessionViewModel having
        /// been attached earlier.
        /// </summary>
        private void Editor_TextHasChanged(object sender, TextChangedEventArgs e)
        {
            this.CurrentSessionViewModel.AreNotesModified = true;
        }
    }
}
