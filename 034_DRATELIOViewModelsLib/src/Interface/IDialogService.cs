/*
 * The dialogs a view model can show: message boxes, progress and processing indicators, and file
 * and folder pickers.
 */
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.ViewModelsLib.Interface
{
    public interface IDialogService : IMessageDialogService, IProgressDialogService, ICommonDialogService
    {
    }
}
