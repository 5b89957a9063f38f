/*
 * Implements a view-model for an in-window message prompt that shows one prompt at a time. Callers
 * either block in `ShowMessage`, which spins a nested dispatcher loop, or await
 * `ShowMessageAsync`, which awaits a task. Both paths share one semaphore, so a second prompt
 * waits until the first has ended. A button command calls `SetResult`, which stores the response,
 * hides the dialog and, through `Deactivate`, ends whichever wait is active. The caller then reads
 * `Result`.
 */
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace DRATELIO.GuiViewModels.UserControls
{
    public class MessageBoxViewModel : BaseViewModel
    {
        /// <summary>
        /// Shared by the synchronous and asynchronous paths with a count of one, so at most one
        /// prompt holds the dialog at any time.
        /// </summary>
        private readonly SemaphoreSlim m_semaphoreSlim = new SemaphoreSlim(1, 1);
        private bool m_dialogVisible = false;
        private string m_caption;

        private string m_message;

        private PromptButtons m_button;

        private PromptImage m_messageBoxImage;

        /// <summary>
        /// Set only while `WaitForInput` blocks; `Deactivate` ends it and clears the field.
        /// </summary>
        private DispatcherFrame m_dispatcherFrame;
        /// <summary>
        /// Set only while `ShowMessageAsync` awaits; `Deactivate` completes it and clears the
        /// field.
        /// </summary>
        private TaskCompletionSource<bool> m_taskCompletionSource;

        public PromptImage MessageBoxImage
        {
            get => m_messageBoxImage;
            private set
            {
                m_messageBoxImage = value;
                OnPropertyChanged(nameof(MessageBoxImage));
            }
        }

        /// <summary>
        /// The flags below are computed from `Button`, so one value can enable several groups. For
        /// example, `YesNoCancel` makes both `IsYesNo` and `IsCancel` true.
        /// </summary>
        public bool IsOk => Button == PromptButtons.Ok || Button == PromptButtons.OkCancel;
        public bool IsCancel => Button == PromptButtons.OkCancel || Button == PromptButtons.Cancel || Button == PromptButtons.YesNoCancel || Button == PromptButtons.Retry;
        public bool IsYesNo => Button == PromptButtons.YesNo || Button == PromptButtons.YesNoCancel;
        public bool IsReplaceAdd => Button == PromptButtons.AddReplaceCancel;
        public bool IsRetry => Button == PromptButtons.Retry || Button == PromptButtons.AbortRetryContinue;
        public bool IsSaveAndExitDelete => Button == PromptButtons.ExitDeleteCancel;
        public bool IsContinueExit => Button == PromptButtons.ContinueExit;

        /// <summary>
        /// Each read builds a new command whose label is looked up through `LanguageReader` at that
        /// moment. Pressing any of these commands records its response and closes the prompt.
        /// </summary>
        public SimpleCommand OkCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Ok); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Ok));
        public SimpleCommand CancelCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Cancel); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Cancel));
        public SimpleCommand YesCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Yes); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Yes));
        public SimpleCommand NoCommand => new SimpleCommand(delegate { SetResult(PromptResponse.No); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_No));
        public SimpleCommand ReplaceCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Replace); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Replace));
        public SimpleCommand AddCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Add); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.Common_Add));
        public SimpleCommand RetryCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Retry); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Retry));
        public SimpleCommand SaveAndExitCommand => new SimpleCommand(delegate { SetResult(PromptResponse.SaveAndExit); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_SaveAndExit));
        public SimpleCommand DeleteCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Delete); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.Common_Delete));
        public SimpleCommand ContinueCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Continue); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Continue));
        public SimpleCommand ExitCommand => new SimpleCommand(delegate { SetResult(PromptResponse.Exit); }, "_" + LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Exit));

        public PromptResponse Result { get; private set; }

        public string Caption
        {
            get => m_caption;
            private set
            {
                m_caption = value;
                OnPropertyChanged(nameof(Caption));
            }
        }

        public string Message
        {
            get => m_message;
            private set
            {
                m_message = value;
                OnPropertyChanged(nameof(Message));
            }
        }

        public bool IsDialogVisible
        {
            get => m_dialogVisible;
            private set
            {
                m_dialogVisible = value;
                OnPropertyChanged(nameof(IsDialogVisible));
            }
        }

        /// <summary>
        /// Besides its own change, the setter raises a change for every derived `Is*` flag, because
        /// those flags have no fields of their own and bindings would not refresh otherwise.
        /// </summary>
        public PromptButtons Button
        {
            get => m_button;
            private set
            {
                m_button = value;
                OnPropertyChanged(nameof(Button));
                OnPropertyChanged(nameof(IsOk));
                OnPropertyChanged(nameof(IsYesNo));
                OnPropertyChanged(nameof(IsCancel));
                OnPropertyChanged(nameof(IsReplaceAdd));
                OnPropertyChanged(nameof(IsRetry));
                OnPropertyChanged(nameof(IsSaveAndExitDelete));
                OnPropertyChanged(nameof(IsContinueExit));
            }
        }

        /// <summary>
        /// Blocks the calling dispatcher thread without freezing it: first it waits for the
        /// semaphore, then it runs a nested frame until a response arrives. Errors are logged
        /// rather than thrown, and the semaphore is released in every case.
        /// </summary>
        private void Show()
        {
            try
            {
                WaitForSemaphore();

                IsDialogVisible = true;
                WaitForInput();
            }
            catch (Exception error)
            {
                MessageLogger.Log(Common.Logging.Enums.LogLevel.Error, this, error);
            }
            finally
            {
                m_semaphoreSlim.Release();
            }
        }

        private void WaitForSemaphore()
        {
            // If the semaphore is free the task is already complete, and no frame is pushed.
            // Otherwise, a continuation posts back to this dispatcher to end the frame once the
            // semaphore is acquired, so the UI keeps pumping while it waits.
            Task wait = m_semaphoreSlim.WaitAsync();
            if (!wait.IsCompleted)
            {
                DispatcherFrame frame = new DispatcherFrame();
                Dispatcher dispatcher = Dispatcher.CurrentDispatcher;
                wait.ContinueWith(t => dispatcher.BeginInvoke(new Action(() => frame.Continue = false)));
                Dispatcher.PushFrame(frame);
            }
        }

        private void WaitForInput()
        {
            // With `false`, the frame does not exit when all frames are asked to exit; it runs
            // until `Deactivate` sets `Continue` to false.
            m_dispatcherFrame = new DispatcherFrame(false);
            Dispatcher.PushFrame(m_dispatcherFrame);
        }

        /// <summary>
        /// The visibility flag is cleared before the wait is released, so the dialog is already
        /// hidden when the caller resumes.
        /// </summary>
        private void Hide()
        {
            IsDialogVisible = false;
            Deactivate();
        }

        /// <summary>
        /// Ends either kind of wait; it does nothing if no prompt is pending. Each field is cleared
        /// after use, so a second call cannot complete the same task twice.
        /// </summary>
        public void Deactivate()
        {
            if (m_dispatcherFrame != null)
            {
                m_dispatcherFrame.Continue = false;
                m_dispatcherFrame = null;
            }

            if (m_taskCompletionSource != null)
            {
                m_taskCompletionSource.SetResult(true);
                m_taskCompletionSource = null;
            }
        }

        /// <summary>
        /// `Result` is stored before `Hide`, so it is in place by the time the blocked or awaiting
        /// caller resumes.
        /// </summary>
        private void SetResult(PromptResponse result)
        {
            Result = result;

            Hide();
        }

        /// <summary>
        /// Keeps the previous `Caption`, because only the message, buttons and image are set here.
        /// </summary>
        public void ShowMessage(string message)
        {
            Message = message;
            Button = PromptButtons.Ok;
            MessageBoxImage = PromptImage.Info;
            Show();
        }

        public void ShowMessage(string message, string caption)
        {
            Message = message;
            Caption = caption;
            Button = PromptButtons.Ok;
            MessageBoxImage = PromptImage.Info;
            Show();
        }


        public void ShowMessage(string message, string caption, PromptButtons button)
        {
            Message = message;
            Caption = caption;
            Button = button;
            MessageBoxImage = PromptImage.Info;
            Show();
        }

        public void ShowMessage(string message, string caption, PromptButtons button, PromptImage image)
        {
            Message = message;
            Caption = caption;
            Button = button;
            MessageBoxImage = image;
            Show();
        }

        /// <summary>
        /// Returns the pressed response once the user answers, or `Unknown` if the prompt is closed
        /// through `HideMessage` or the call fails. `Result` is reset to `Unknown` before showing,
        /// so the previous prompt's answer cannot leak through.
        /// </summary>
        public async Task<PromptResponse> ShowMessageAsync(string message, string caption, PromptButtons button, PromptImage image)
        {
            try
            {
                await m_semaphoreSlim.WaitAsync();

                Message = message;
                Caption = caption;
                Button = button;
                MessageBoxImage = image;

                Result = PromptResponse.Unknown;
                IsDialogVisible = true;
                // The continuation releases the semaphore when the input task ends, whatever its
                // outcome, which lets the next queued prompt proceed.
                await WaitForInputAsync().ContinueWith(t => m_semaphoreSlim.Release());
            }
            catch (Exception ex)
            {
                MessageLogger.Log(Common.Logging.Enums.LogLevel.Error, this, ex);
                // Releases here because the continuation above may not have been reached.
                m_semaphoreSlim.Release();
            }

            return Result;
        }

        private Task WaitForInputAsync()
        {
            // Continuations run asynchronously rather than inline inside `SetResult`. As a result,
            // `Deactivate` finishes clearing the field before the awaiting code resumes and
            // possibly starts the next prompt.
            m_taskCompletionSource = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            return m_taskCompletionSource.Task;
        }

        /// <summary>
        /// Closes the current prompt from code with an `Unknown` response, ending whichever wait is
        /// active.
        /// </summary>
        public void HideMessage()
        {
            SetResult(PromptResponse.Unknown);
        }
    }
}
