/*
 * Shows a prompt built from message, caption, PromptButtons and PromptImage, either blocking or as
 * a Task, and reports through IsPrompting whether one is showing.
 */
using System.Threading.Tasks;
using DRATELIO.SybeNo.Enums;

namespace DRATELIO.SybeNo.Interface
{

    public interface IMessageDialogService
    {
        bool IsPrompting { get; }

        PromptResponse ShowMessage(string message, string caption, PromptButtons buttons, PromptImage image,
            PromptResponse fallbackResponse = PromptResponse.None);

        Task<PromptResponse> ShowMessageAsync(string message, string caption, PromptButtons buttons,
            PromptImage image, PromptResponse fallbackResponse = PromptResponse.None);

        void HideMessage();
    }
}
