using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib.Interface;
using System;
using System.Threading.Tasks;

namespace DRATELIO.GuiViewModels.Class
{
    /// <summary>
    /// Null object pattern for the IDialogService, that allows us to use the ViewModels without implementing the
    /// IDialogService. Dialogs will not be shown.
    /// </summary>
    public class NullDialogService : IDialogService
    {
        private static IDialogService m_instance;

        /// <summary>
        /// Use NullDialogService.Instance.
        /// </summary>
        private NullDialogService()
        {
        }

        /// <summary>
        /// Get the singelton instance of the class
        /// </summary>
        public static IDialogService Instance => m_instance ?? (m_instance = new NullDialogService());

        #region IMessageDialog

        /// <summary>
        /// Returns always false
        /// </summary>
        public bool IsPrompting => false;

        /// <inheritdoc />
        public PromptResponse ShowMessage(string message, string caption,
            PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None)
        {
            switch (buttons)
            {
                case PromptButtons.None:
                    return PromptResponse.Ok;

                case PromptButtons.Ok:
                case PromptButtons.OkCancel:
                case PromptButtons.RetryCancel:
                case PromptButtons.YesNo:
                case PromptButtons.YesCancel:
                case PromptButtons.YesNoCancel:
                case PromptButtons.AffirmativeRejective:
                    return fallbackResponse;

                default:
                    throw new ArgumentOutOfRangeException(nameof(buttons), buttons, null);
            }
        }

        /// <inheritdoc />
        public Task<PromptResponse> ShowMessageAsync(string message, string caption,
            PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None)
        {
            return Task.FromResult(ShowMessage(message, caption, buttons, image, fallbackResponse));
        }

        /// <inheritdoc />
        public void HideMessage()
        {
        }

        #endregion IMessageDialog

        #region IProgressDialog

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public void ShowProgressValue(object actuator, double value)
        {
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public void ShowProgressIndeterminate(object actuator)
        {
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public void HideProgress(object actuator, int delay = 0)
        {
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public void ShowProcessingIndicator(object actuator)
        {
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public void HideProcessingIndicator(object actuator, int delay = 0)
        {
        }

        #endregion IProgressDialog

        #region ICommonDialog

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public bool SelectFile(FileDialogSettings dialogSettings, out string filePath)
        {
            filePath = null;
            return false;
        }

        /// <summary>
        /// Does nothing
        /// </summary>
        /// <inheritdoc />
        public bool SelectDirectory(DirectoryDialogSettings dialogSettings, out string directoryPath)
        {
            directoryPath = null;
            return false;
        }

        #endregion ICommonDialog
    }
}
