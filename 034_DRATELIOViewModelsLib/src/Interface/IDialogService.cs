/*
 * The dialogs a view model can show: message boxes, progress and processing indicators, and file
 * and folder pickers. The two-argument message forms take the caption first.
 */
using System.Threading.Tasks;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDialogService : IMessageDialogService, IProgressDialogService, ICommonDialogService
    {
        /// <summary>
        /// Shows an error message with an OK button.
        /// </summary>
        PromptResponse ShowMessage(string caption, string message) => ShowMessage(message, caption, PromptButtons.Ok, PromptImage.Error);

        /// <summary>
        /// Asks a question that the user answers with yes or no.
        /// </summary>
        Task<PromptResponse> ShowMessageAsync(string caption, string question) => ShowMessageAsync(question, caption, PromptButtons.YesNo, PromptImage.Question);
    }
}
