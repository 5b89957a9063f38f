/*
 * Adds user feedback to the base patient manager's uploads and downloads. Each transfer task gets
 * a continuation that runs on the synchronization context captured when UploadTo or DownloadFrom
 * is called, so dialogs appear on that thread. A faulted task is prompted and logged through
 * DialogHandler and turned into Failed. A Failed result shows a connection message for uploads, or
 * the subclass's ShowDownloadFailedMessage for downloads. In every case a pending asynchronous
 * close on the uploader or downloader is signalled through its completion action.
 */
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using System.Threading.Tasks;
using SybeNoEnums = DRATELIO.SybeNo.Enums;
using SybeNoInterface = DRATELIO.SybeNo.Interface;

namespace DRATELIO.GuiViewModels.Class
{
    public abstract class InteractivePatientManager<T, U> : PatientManager<T, U>
        where T : IDevicePatientSource, IDevicePatientDestination, IGuiItemViewModel, Interface.IDialogViewModel
        where U : Interface.IPatientStorage, IGuiItemViewModel, Interface.IDialogViewModel
    {
        protected InteractivePatientManager(T uploader, U downloader, IDialogService dialogService)
            : base(uploader, downloader, dialogService)
        { }

        public override Task<TransferStatus> UploadTo(IDevicePatientDestination destination)
        {
            // FromCurrentSynchronizationContext throws InvalidOperationException when the calling
            // thread has no synchronization context, so these overrides must be called from such a
            // thread.
            return base.UploadTo(destination).ContinueWith(ReportIfFailed, TaskScheduler.FromCurrentSynchronizationContext());
        }

        public override Task<TransferStatus> DownloadFrom(IDevicePatientSource source)
        {
            return base.DownloadFrom(source).ContinueWith(ReportIfDownloadFailed, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Called on the captured context when a download ends with Failed but without an
        /// exception.
        /// </summary>
        protected abstract void ShowDownloadFailedMessage();

        private TransferStatus ReportIfFailed(Task<TransferStatus> t)
        {
            if (TaskStatus.Faulted == t.Status)
            {
                DialogHandler.PromptUserAndLogError(this, SybeNoEnums.ErrorEnum.Failure, t.Exception, t.Exception?.Message, SybeNoEnums.PromptButtons.Ok);
                // The closing action still runs after a fault, so a close that waits on this
                // transfer can complete.
                if (Uploader.IsClosingAsync)
                {
                    Uploader.ClosingAsyncCompletedAction?.Invoke();
                }
                return TransferStatus.Failed;
            }

            // A Failed result without an exception shows a connection-closed message.
            // DialogService must implement IMessageDialogService, or the cast throws
            // InvalidCastException.
            if (TransferStatus.Failed == t.Result)
            {
                ((SybeNoInterface.IMessageDialogService)DialogService).ShowMessage(
                    LanguageReader.Instance.GetString(StringIDEnum.ErrorConnectionClosed),
                    LanguageReader.Instance.GetString(StringIDEnum.Error),
                    SybeNoEnums.PromptButtons.Ok,
                    SybeNoEnums.PromptImage.Error,
                    SybeNoEnums.PromptResponse.Ok);
            }

            if (Uploader.IsClosingAsync)
            {
                Uploader.ClosingAsyncCompletedAction?.Invoke();
            }

            return t.Result;
        }

        private TransferStatus ReportIfDownloadFailed(Task<TransferStatus> t)
        {
            if (TaskStatus.Faulted == t.Status)
            {
                DialogHandler.PromptUserAndLogError(this, SybeNoEnums.ErrorEnum.Failure, t.Exception, t.Exception?.Message, SybeNoEnums.PromptButtons.Ok);
                if (Downloader.IsClosingAsync)
                {
                    Downloader.ClosingAsyncCompletedAction?.Invoke();
                }
                return TransferStatus.Failed;
            }

            if (TransferStatus.Failed == t.Result)
            {
                ShowDownloadFailedMessage();
            }

            if (Downloader.IsClosingAsync)
            {
                Downloader.ClosingAsyncCompletedAction?.Invoke();
            }

            return t.Result;
        }
    }
}
