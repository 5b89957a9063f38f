using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    /// <summary>
    /// A dialog that lets the user compose a patient transfer between the database and a device.
    /// The transfer waits while the dialog is visible: Ok closes it when the destination responds,
    /// Cancel closes it and marks the transfer as canceled.
    /// </summary>
    public abstract class PatientTransferViewModel : GuiItemViewModel, IDialogViewModel
    {
        protected readonly IModuleDatabase m_database;
        protected readonly IDialogService m_dialogService;
        protected bool m_canceled;

        private bool m_isModified;

        protected PatientTransferViewModel(IModuleDatabase database, IDialogService dialogService)
        {
            m_database = database ?? throw new ArgumentNullException(nameof(database));
            m_dialogService = dialogService;

            OkCommand = new SimpleCommand(() => ConfirmAsync().FireAndForgetSafeAsync(MessageLogger.Instance),
                LanguageReader.Instance.GetString(StringIDEnum.IDS_BUTTON_OK));
            CancelCommand = new SimpleCommand(Cancel, LanguageReader.Instance.GetString(StringIDEnum.IDS_BUTTON_CANCEL));
        }

        public abstract string Title { get; }

        public bool IsModified
        {
            get => m_isModified;
            protected set
            {
                if (value == m_isModified)
                {
                    return;
                }

                m_isModified = value;
                OnPropertyChanged(nameof(IsModified));
            }
        }

        public bool IsClosingAsync { get; protected set; }

        public Action ClosingAsyncCompletedAction { get; set; }

        public ICommand OkCommand { get; }

        public ICommand CancelCommand { get; }

        /// <summary>
        /// True when the destination of the transfer can take the patients.
        /// </summary>
        public abstract Task<bool> CheckForDestinationResponse();

        /// <summary>
        /// Tells the user that the destination cannot take the patients.
        /// </summary>
        protected abstract void ShowCannotTransferMessage();

        /// <summary>
        /// Asks whether to transfer before the program closes: Yes starts the transfer (the program
        /// closes when it is completed), No cancels it.
        /// </summary>
        public virtual MessageBoxResult PromptToClose(bool canCancel = true)
        {
            var response = m_dialogService.ShowMessage(
                LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Unstored_Patients_Message),
                LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Unstored_Patients_Caption),
                canCancel ? PromptButtons.YesNoCancel : PromptButtons.YesNo,
                PromptImage.Question);

            switch (response)
            {
                case PromptResponse.Yes:
                    IsClosingAsync = true;
                    OkCommand.Execute(null);
                    return MessageBoxResult.Yes;
                case PromptResponse.No:
                    Cancel();
                    return MessageBoxResult.No;
                default:
                    return MessageBoxResult.Cancel;
            }
        }

        private async Task ConfirmAsync()
        {
            if (await CheckForDestinationResponse())
            {
                m_canceled = false;
                IsVisible = false;
            }
            else
            {
                IsClosingAsync = false;
                ShowCannotTransferMessage();
            }
        }

        private void Cancel()
        {
            m_canceled = true;
            IsVisible = false;
        }
    }
}
