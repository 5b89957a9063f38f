/*
 * Collects a rating and an optional comment and sends them through IFeedbackReportingService.
 * Setting the comment updates a hint shown once it reaches the length limit. The send command is
 * enabled only for a rating above zero; it shows a processing indicator around the send, then
 * resets the form on success or shows a message on failure. The settings-page overrides don't
 * touch any settings.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DRATELIO.Common.FeedbackReportingService;
using DRATELIO.Common.Logging;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Pages
{
    public class FeedbackPageViewModel : SettingsPageViewModel
    {
        #region Member

        /// <summary>
        /// Zero means no rating yet; SendFeedbackCommand stays disabled until the value is greater
        /// than zero.
        /// </summary>
        private int m_rating = 0;

        private string m_comment;

        private bool m_showMaxCharactersHint;

        #endregion

        public FeedbackPageViewModel(IFeedbackReportingService feedbackReportingService, IDialogService dialogService)
        {
            // The reporting service is required; the dialog service may be null, so every use of
            // it goes through a null-conditional.
            FeedbackReportingService = feedbackReportingService ?? throw new ArgumentNullException();
            DialogService = dialogService;

            // Initially, we don't have a model and we don't need any icon here
            CommandViewModels.Hide(CommandEnum.SELECTED_ICON_NONE);
        }

        #region Properties

        private IFeedbackReportingService FeedbackReportingService { get; }

        /// <summary>
        /// Shows dialogs.
        /// </summary>
        private IDialogService DialogService { get; }

        #endregion

        #region SettingsPageViewModel

        #region Captions

        /// <inheritdoc cref="LanguageReader.GetString"/>
        public override string Title => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_TITLE);

        /// <inheritdoc cref="LanguageReader.GetString"/>
        public string LocalizedHeaderLabel => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_HEADER);

        /// <inheritdoc cref="LanguageReader.GetString"/>
        public string LocalizedFeedbackQuestion => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_QUESTION);

        public int Rating
        {
            get => m_rating;
            set
            {
                if (m_rating == value)
                    return;

                m_rating = value;
                OnPropertyChanged(nameof(Rating));
            }
        }

        public string LocalizedFeedbackInvitation => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_INVITATION);

        public string LocalizedFeedbackCommentHint => LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_COMMENT_HINT);

        /// <summary>
        /// The hint appears from exactly this length upward, as CheckCommentLength compares with
        /// &gt;=.
        /// </summary>
        public int MaxCommentLength => 1000;

        public string Comment
        {
            get => m_comment;
            set
            {
                if (m_comment == value)
                    return;

                m_comment = value;
                OnPropertyChanged(nameof(Comment));

                // Each change to the comment re-evaluates whether the length hint is shown.
                CheckCommentLength();
            }
        }

        public bool ShowMaxCharactersHint
        {
            get => m_showMaxCharactersHint;
            set
            {
                if (m_showMaxCharactersHint == value)
                    return;

                m_showMaxCharactersHint = value;
                OnPropertyChanged(nameof(ShowMaxCharactersHint));
            }
        }

        /// <inheritdoc cref="LanguageReader.GetString"/>
        public string LocalizedMaxCharactersHint => string.Format(LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_MAX_CHARACTERS_HINT), MaxCommentLength);

        #endregion

        /// <summary>
        /// A new command is created on each get. After a successful send,
        /// InvalidateRequerySuggested makes the UI re-check CanExecute, which is now false because
        /// the rating was reset to zero. On failure without a dialog service, the completed
        /// fallback task gives the await something to wait on.
        /// </summary>
        public SimpleCommand SendFeedbackCommand => new SimpleCommand(() => Rating > 0, async () =>
        {
            if (await SendFeedbackAsync())
            {
                ResetFeedback();
                CommandManager.InvalidateRequerySuggested();
            }
            else
            {
                await (DialogService?.ShowMessageAsync(LanguageReader.Instance.GetString(StringIDEnum.GENERAL_SENDING_FAILED), LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_SEND_FAILED), PromptButtons.OK, PromptImage.Information) ?? Task.FromResult(PromptResponse.NO));
            }
        }, LanguageReader.Instance.GetString(StringIDEnum.GENERAL_DIALOG_FEEDBACK_SEND_BUTTON));

        public override Enum IconType => GeometryIconTypeEnum.DIALOG_USER_SENTIMENT_OK;

        public override int SortIndex { get; set; }

        #endregion

        #region Methods

        private void CheckCommentLength()
        {
            // For example, 999 characters hide the hint and 1000 characters show it.
            ShowMaxCharactersHint = Comment.Length >= MaxCommentLength;
        }

        /// <summary>
        /// The indicator is hidden on both success and failure. A failed send logs the returned
        /// exception and reports false to the command.
        /// </summary>
        private async Task<bool> SendFeedbackAsync()
        {
            DialogService?.ShowProcessingIndicator(this);
            var (success, exception) = await FeedbackReportingService.SendAsync(rating: Rating, comment: Comment);

            if (!success)
            {
                MessageLogger.Instance.LogError(GetType(), "Failed to send feedback!", exception);
            }

            DialogService?.HideProcessingIndicator(this);
            return success;
        }

        /// <summary>
        /// Assigning an empty comment also runs CheckCommentLength, which hides the length hint.
        /// </summary>
        private void ResetFeedback()
        {
            Rating = 0;
            Comment = string.Empty;
        }
        #endregion

        #region SettingsPage Methods

        protected override void RestoreSettings()
        {
        }

        /// <summary>
        /// Returns false without changing any settings.
        /// </summary>
        protected override bool UpdateSettings()
        {
            return false;
        }

        #endregion
    }
}
