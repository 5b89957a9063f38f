using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;


namespace DRATELIO.ViewModelsLib.Class
{
    public static class DialogHandler
    {
        [SuppressMessage("ReSharper", "UnusedMember.Local")]
        private static Translator Translator { get; } = new Translator(LanguageReader.Instance);


        /// <summary>
        /// Returns if any message box is currently being shown.
        /// </summary>
        public static bool IsPrompting => DialogService.IsPrompting;

        /// <summary>
        /// Microsoft UI Automation classes cannot see modal message boxes. 
        /// Automation tests supply a different <see cref="IMessageDialogService"/> which displays the modal messagebox on a task, which is navigable by UI Automation code.
        /// </summary>
        private static IMessageDialogService DialogService { get; set; }

        /// <summary>
        /// Stoppable Dispatcher - to stop dispatching commands while prompting the user.
        /// </summary>
        private static IStoppable StoppableDispatcher { get; set; }

        /// <summary>
        /// Setup Dialog Handler.
        /// </summary>
        /// <param name="dialogService">The interface to display dialog messages.</param>
        /// <param name="stoppableDispatcher">The dispatcher instance supporting IStoppable.</param>
        public static void Setup(IMessageDialogService dialogService, IStoppable stoppableDispatcher = null)
        {
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));                

            StoppableDispatcher = stoppableDispatcher;
        }


        /// <summary>
        /// Show the user a message box and wait for them to click yes or no.
        /// </summary>
        /// <param name="message">The message box text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <param name="image">Specifies which image to display on the message box.</param>
        private static PromptResponse ShowMessage(string message, string caption, PromptButtons buttons, PromptImage image)
        {
            try
            {
                StoppableDispatcher?.Pause();

                return DialogService.ShowMessage(message, caption, buttons, image);
            }
            catch (Exception exception)
            {
                MessageLogger.Instance.LogError(typeof(DialogHandler), $"Failed to show message '{message}'!", exception);

                throw;
            }
            finally
            {
                StoppableDispatcher?.Resume();
            }
        }

        /// <summary>
        /// Show the user a message box and wait for them to click yes or no.
        /// </summary>
        /// <param name="message">The message box text.</param>
        /// <param name="caption">The caption.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <param name="image">Specifies which image to display on the message box.</param>
        private static async Task<PromptResponse> ShowMessageAsync(string message, string caption, PromptButtons buttons, PromptImage image)
        {
            try
            {
                StoppableDispatcher?.Pause();

                return await DialogService.ShowMessageAsync(message, caption, buttons, image);
            }
            catch (Exception exception)
            {
                MessageLogger.Instance.LogError(typeof(DialogHandler), $"Failed to show message '{message}'!", exception);

                throw;
            }
            finally
            {
                StoppableDispatcher?.Resume();
            }
        }


        #region ShowMessage Shorthand Methods

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUser(string userMessage, PromptButtons buttons)
        {
            return ShowMessage(userMessage, string.Empty, buttons, PromptImage.None);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAsync(string userMessage, PromptButtons buttons)
        {
            return ShowMessageAsync(userMessage, string.Empty, buttons, PromptImage.None);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="caption">The message box caption.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <param name="image">Specifies which image to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUser(string userMessage, string caption, PromptButtons buttons, PromptImage image)
        {
            return ShowMessage(userMessage, caption, buttons, image);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="caption">The message box caption.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <param name="image">Specifies which image to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAsync(string userMessage, string caption, PromptButtons buttons, PromptImage image)
        {
            return ShowMessageAsync(userMessage, caption, buttons, image);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="stringId">The message setting key between 0 & 5000 as defined in the resource file.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUser(StringIDEnum stringId, PromptButtons buttons)
        {
            return PromptUser(Translator.GetString(stringId, false), buttons);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="stringId">The message setting key between 0 & 5000 as defined in the resource file.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAsync(StringIDEnum stringId, PromptButtons buttons)
        {
            return PromptUserAsync(Translator.GetString(stringId, false), buttons);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="messageId">The message setting key between 0 & 5000 as defined in the resource file.</param>
        /// <param name="captionId">The message box caption setting key defined in the resource file.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <param name="image">Specifies which image to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUser(StringIDEnum messageId, StringIDEnum captionId, PromptButtons buttons, PromptImage image)
        {
            return PromptUser(Translator.GetString(messageId, false), Translator.GetString(captionId, false), buttons, image);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the message.
        /// </summary>
        /// <param name="messageId">The message setting key between 0 & 5000 as defined in the resource file.</param>
        /// <param name="captionId">The message box caption setting key defined in the resource file.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <param name="image">Specifies which image to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAsync(StringIDEnum messageId, StringIDEnum captionId, PromptButtons buttons, PromptImage image)
        {
            return PromptUserAsync(Translator.GetString(messageId, false), Translator.GetString(captionId, false), buttons, image);
        }

        #endregion ShowMessage Shorthand Methods


        #region PromptUserAndLog Shorthand Methods

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the error.
        /// Also logs the exception.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="error">The error enumerator.</param>
        /// <param name="exception">The exception object.</param>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUserAndLogError(object source, ErrorEnum error, Exception exception, string userMessage, PromptButtons buttons = PromptButtons.Ok)
        {
            MessageLogger.Log(source, error, exception);

            return PromptUser(userMessage, Translator.GetErrorCodeMessage(error), buttons, PromptImage.Error);
        }
        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the error.
        /// Also logs the exception.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="error">The error enumerator.</param>
        /// <param name="exception">The exception object.</param>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAndLogErrorAsync(object source, ErrorEnum error, Exception exception, string userMessage, PromptButtons buttons = PromptButtons.Ok)
        {
            MessageLogger.Log(source, error, exception);

            return PromptUserAsync(userMessage, Translator.GetErrorCodeMessage(error), buttons, PromptImage.Error);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the error.
        /// Also logs the exception.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="error">The error enumerator.</param>
        /// <param name="exception">The exception object.</param>
        /// <param name="stringId">The message setting key between 0 & 5000 defined in the resource file.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUserAndLogError(object source, ErrorEnum error, Exception exception, StringIDEnum stringId, PromptButtons buttons = PromptButtons.Ok)
        {
            MessageLogger.Log(source, error, exception);

            return PromptUser(Translator.GetString(stringId, false), Translator.GetErrorCodeMessage(error), buttons, PromptImage.Error);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the error.
        /// Also logs the exception.
        /// </summary>
        /// <param name="source">The source object.</param>
        /// <param name="error">The error enumerator.</param>
        /// <param name="exception">The exception object.</param>
        /// <param name="stringId">The message setting key between 0 & 5000 defined in the resource file.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAndLogErrorAsync(object source, ErrorEnum error, Exception exception, StringIDEnum stringId, PromptButtons buttons = PromptButtons.Ok)
        {
            MessageLogger.Log(source, error, exception);

            return PromptUserAsync(Translator.GetString(stringId, false), Translator.GetErrorCodeMessage(error), buttons, PromptImage.Error);
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the error.
        /// Also logs the message.
        /// </summary>
        /// <param name="level">Severity level of the logging message.</param>
        /// <param name="source">The source object.</param>
        /// <param name="message">The log message text.</param>
        /// <param name="exception">An optional exception.</param>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static PromptResponse PromptUserAndLogMessage(LogLevel level, object source, string message, Exception exception, string userMessage, PromptButtons buttons)
        {
            MessageLogger.Log(level, source, message, exception);

            return PromptUser(userMessage, string.Empty, buttons, level.ToImage());
        }

        /// <summary>
        /// Use to prompt the user (with a message box) for feedback/to acknowledge the error.
        /// Also logs the message.
        /// </summary>
        /// <param name="level">Severity level of the logging message.</param>
        /// <param name="source">The source object.</param>
        /// <param name="message">The log message text.</param>
        /// <param name="exception">An optional exception.</param>
        /// <param name="userMessage">The message displayed to the user.</param>
        /// <param name="buttons">Specifies which buttons to display on the message box.</param>
        /// <returns>The user's message box response.</returns>
        public static Task<PromptResponse> PromptUserAndLogMessageAsync(LogLevel level, object source, string message, Exception exception, string userMessage, PromptButtons buttons)
        {
            MessageLogger.Log(level, source, message, exception);

            return PromptUserAsync(userMessage, string.Empty, buttons, level.ToImage());
        }

        #endregion PromptUserAndLog Shorthand Methods
    }
}
