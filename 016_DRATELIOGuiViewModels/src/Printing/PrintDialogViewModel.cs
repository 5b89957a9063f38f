using System.Threading.Tasks;
using System.Windows;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Provides a view model for the print dialog.
    /// </summary>
    public class PrintDialogViewModel : GuiItemViewModel, IDialogViewModel
    {
        private PrintPreviewViewModel m_printPreviewViewModel;

        public string Title => PrintPreviewViewModel?.Title;

        public bool IsClosingAsync => false;

        public System.Action ClosingAsyncCompletedAction { get; set; }

        public PrintPreviewViewModel PrintPreviewViewModel
        {
            get => m_printPreviewViewModel;
            private set
            {
                m_printPreviewViewModel = value;
                OnPropertyChanged(nameof(PrintPreviewViewModel));
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// Asynchronously shows the dialog and waits until it's closed.
        /// </summary>
        /// <returns>
        /// Boolean value indicating whether the user has made a valid
        /// decision when prompted to close.
        /// </returns>
        public async Task<bool> ShowDialog(PrintPreviewViewModel printPreviewViewModel)
        {
            PrintPreviewViewModel = printPreviewViewModel;

            IsVisible = true;
            while (IsVisible)
                await Task.Delay(16);

            return true;
        }

        public MessageBoxResult PromptToClose(bool canCancel = true) => MessageBoxResult.No;
    }
}
