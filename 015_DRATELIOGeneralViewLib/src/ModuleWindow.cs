/*
 * Base WPF module window that routes unhandled AppDomain, dispatcher and task exceptions into
 * LogException and uses the dark skin. A derived window must call Initialize with a database,
 * which sets the view model as DataContext and builds the page repository. Settings loading and
 * navigator creation are deferred to Loaded, and session loading is deferred to ContentRendered.
 * After the content is rendered the window activates, traces its size and screen data, and checks
 * the database and patient state. Closing goes through visible dialogs, then any pending save,
 * then the page-leave prompt, and saves settings and cleans up only when the close proceeds.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Input;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib.Class;
using DRATELIO.GeneralViewLib.Pages;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Wpf;
using DRATELIO.ObviNor.Class;
using DRATELIO.ObviNor.Windows;
using DRATELIO.TranslationLib;
using Application = System.Windows.Application;

namespace DRATELIO.GeneralViewLib
{
    /// <summary>
    /// A base implementation of <see cref="BaseWindow"/>. It adds a <see cref="ModuleWindowViewModel"/> and a <see cref="PageFrame"/> for all pages.
    /// </summary>
    public abstract class ModuleWindow : BaseWindow
    {
        #region Init

        //Private
        private readonly Stopwatch m_stopwatch = new Stopwatch();

        //Protected

        protected abstract ModuleWindowViewModel CreateViewModel(IModuleDatabase database);
        /// <summary>
        /// Called from the Loaded handler after LoadSettings, so Navigator stays null until the
        /// window has loaded.
        /// </summary>
        protected abstract IPageNavigator CreateNavigator();

        protected ModuleWindow()
        {
            m_stopwatch.Restart();
            // All three sources of unhandled exceptions report to the same virtual LogException,
            // so a derived window overrides it once.
            ExceptionHandler.ActivateUnhandledExceptionLogging(LogException);
            ExceptionHandler.ActivateDispatcherUnhandledExceptionLogging(LogException);
            ExceptionHandler.ActivateUnobservedTaskExceptionLogging(LogException);
            SkinManager.SkinId = SkinIdEnum.Dark;
        }

        #endregion

        //Properties

        public bool IsInTestMode => File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), DirectoryNames.Dratelio, ApplicationInfo.PathFriendlyName, "TestMode.dev"));

        /// <summary>
        /// Null whenever DataContext is not a ModuleWindowViewModel, e.g. before Initialize has
        /// run.
        /// </summary>
        protected ModuleWindowViewModel ViewModel => DataContext as ModuleWindowViewModel;

        /// <summary>
        /// Null until Initialize runs.
        /// </summary>
        protected ModulePageRepository PageRepository { get; private set; }
        public IPageNavigator Navigator { get; private set; }

        //Methods

        protected void Initialize(IModuleDatabase database)
        {
            // Set first so that the tracking, page creation and event handlers below can rely on
            // ViewModel.
            DataContext = CreateViewModel(database);

            //Track OS and UI language
            WindowsInfo.TrackWindowsInfo(Tracker.Instance);
            Tracker.Instance.TrackTrace($"Software version: {ApplicationInfo.BuildVersion}");
            Tracker.Instance.TrackTrace($"UI language: {LanguageReader.Instance.CurrentLanguage}");

            //Create pages after the language is set
            PageRepository = CreatePageRepository();

            //Delay page loading until all properties are set, since this can involve event logging
            Loaded += (sender, eventArgs) =>
            {
                LoadSettings();
                // Created after LoadSettings so that the navigator starts with the settings
                // already loaded.
                Navigator = CreateNavigator();
            };

            //No await so that it is called after window content is rendered
            //Must not be async so that when CloseWindow() is called (e.g. session deletion), th ViewModel/Database are not disposed yet
            ContentRendered += (sender, eventArgs) =>
            {
                // The returned task is handed to FireAndForgetSafeAsync with the message logger
                // rather than awaited, so the handler returns before sessions finish loading.
                ViewModel.LoadSessionsForInitialPatientAsync().FireAndForgetSafeAsync(MessageLogger.Instance);
            };

            // Closing and KeyDown are hooked only here, so a window that never calls Initialize
            // has neither behaviour.
            Closing += OnClosing;
            KeyDown += KeyDownHandler;
        }

        /// <summary>
        /// Called once from Initialize after the UI language is set; derived windows override it to
        /// change the set of pages.
        /// </summary>
        protected virtual ModulePageRepository CreatePageRepository()
        {
            var repository = new ModulePageRepository();

            repository.AddModulePage(new BasicSettingsPage());
            repository.AddModulePage(new ReportSettingsPage());
            repository.AddModulePage(new ExportSettingsPage());
            repository.AddModulePage(new IntegrationSettingsPage());
            repository.AddModulePage(new AboutPage());
            repository.AddModulePage(new FeedbackPage());
            repository.AddModulePage(new LoggerSettingsPage());
            repository.AddModulePage(new PatientPage());

            return repository;
        }

        protected override void OnContentRendered(EventArgs e)
        {
            // The base call raises ContentRendered, so session loading starts before the window
            // activates and the assertions below run.
            base.OnContentRendered(e);

            Activate();

            TrackProperties();

            // Both checks run on every content render, after tracking has recorded the window
            // properties.
            ViewModel.AssertDatabaseIsConnected();
            ViewModel.AssertPatientIsSelected();
        }

        protected virtual void LogException(Exception ex)
        {
            try
            {
                // Logged as Fatal with the current Application as source; any exception thrown
                // while logging is swallowed so the exception handlers themselves never throw.
                MessageLogger.Log(Common.Logging.Enums.LogLevel.Fatal, Application.Current, ex);
            }
            catch (Exception)
            {
                // ignored
            }
        }

        protected virtual void TrackProperties()
        {
            // Picks the screen containing the window's top-left corner, truncated to whole pixels;
            // e.g. a corner at (-10, 50) left of every screen falls back to the primary screen.
            var screen = Screen.AllScreens.FirstOrDefault(s => s.Bounds.Contains(new System.Drawing.Point((int)Left, (int)Top))) ?? Screen.PrimaryScreen;
            // A maximized window reports the full bounds of its screen, while normal and minimized
            // windows report their own Width and Height.
            switch (WindowState)
            {
                case WindowState.Normal:
                case WindowState.Minimized:
                    Tracker.Instance.TrackTrace($"Window size: {Width}x{Height}");
                    break;
                case WindowState.Maximized:
                    Tracker.Instance.TrackTrace($"Window size: {screen.Bounds.Width}x{screen.Bounds.Height}");
                    break;
            }

            Tracker.Instance.TrackTrace($"Window state: {WindowState}");
            Tracker.Instance.TrackTrace($"Screen resolution: {screen.Bounds.Width}x{screen.Bounds.Height}");
            Tracker.Instance.TrackTrace($"Number of screens: {Screen.AllScreens.Length}");
        }

        /// <summary>
        /// Ctrl+L toggles the logging page and marks the key as handled; Ctrl+Tab jumps to the
        /// patient page only in test mode and leaves the key unhandled.
        /// </summary>
        protected virtual void KeyDownHandler(object sender, System.Windows.Input.KeyEventArgs e)
        {
            //Open Logging Page
            if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && Key.L == e.Key)
            {
                ViewModel?.SettingsCollectionViewModel?.ToggleLoggingPage();
                e.Handled = true;
            }
            //Jump to Patient Page
            else if (Keyboard.Modifiers.HasFlag(ModifierKeys.Control) && Key.Tab == e.Key)
            {
                // Test mode is read from the TestMode.dev file on every key press, so creating or
                // deleting the file takes effect without restarting.
                if (IsInTestMode)
                {
                    // The page is looked up by its view model, and its DataContext is set before
                    // navigation.
                    var page = PageRepository[ViewModel.PatientViewModel];
                    page.DataContext = ViewModel.PatientViewModel;
                    Navigator.NavigateToPage(page, ViewModel.PatientViewModel);
                }
            }
        }

        protected override void OnCanCloseWindow(object sender, System.Windows.Input.CanExecuteRoutedEventArgs e)
        {
            // When the view model disallows closing, the close command is disabled instead of
            // being passed to the base check.
            if (ViewModel.AllowsClosing)
            {
                base.OnCanCloseWindow(sender, e);
            }
            else
            {
                e.CanExecute = false;
            }
        }

        protected virtual void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // m_closing guards against re-entry, so a second Closing raised while one is already
            // being handled is cancelled.
            if (m_closing)
            {
                e.Cancel = true;
            }
            else
            {
                m_closing = true;

                //Checked before prompting for data loss so that edits in step 1 don't result in dual prompts
                foreach (var dialogViewModel in ViewModel?.DialogViewModels?.Values ?? Enumerable.Empty<IDialogViewModel>())
                {
                    //Check all visible dialogs
                    if (!dialogViewModel.IsVisible)
                    {
                        continue;
                    }

                    // The first visible dialog answering Cancel or Yes decides the outcome; any
                    // other answer moves on to the next dialog.
                    switch (dialogViewModel.PromptToClose(true))
                    {
                        case MessageBoxResult.Cancel:
                            // Cancel resets the guard so the user can try closing again later.
                            m_closing = false;
                            e.Cancel = true;
                            return;
                        case MessageBoxResult.Yes:
                            // Closing is cancelled while the dialog is still closing
                            // asynchronously; settings are saved and cleanup runs only when it is
                            // not.
                            e.Cancel = dialogViewModel.IsClosingAsync;
                            if (!e.Cancel)
                            {
                                SaveSettings();
                                CleanUp();
                            }
                            return;
                    }
                }

                // Closing is cancelled while the current page is still saving asynchronously.
                if (ViewModel?.CurrentPageViewModel?.IsSavingAsync == true)
                {
                    e.Cancel = true;
                    return;
                }

                // A null view model matches neither case and falls through to a normal close.
                switch (ViewModel?.PromptToLeavePage(true))
                {
                    case MessageBoxResult.Cancel:
                        m_closing = false;
                        e.Cancel = true;
                        return;

                    case MessageBoxResult.Yes:
                        //Saving is async; test the current page for new data.
                        if (ViewModel?.CurrentPageViewModel is MeasurementPageViewModel)
                        {
                            // On Yes, a measurement page saves asynchronously, so this close is
                            // cancelled rather than waiting for the save.
                            e.Cancel = true;
                            return;
                        }

                        break;
                }

                e.Cancel = false;
                if (m_closing)
                {
                    //Cannot be triggered earlier since some settings concern database access, e.g. Patient Page
                    SaveSettings();
                    CleanUp();
                }
            }
        }

        /// <summary>
        /// Tracks the application exit first, then disposes the view model synchronously on the UI
        /// thread through Dispatcher.Invoke, so this can be called from any thread before the base
        /// cleanup runs.
        /// </summary>
        public override void CleanUp(bool selfDestruct = false)
        {
            Tracker.Instance.TrackApplicationExit();
            Dispatcher.Invoke(() =>
            {
                ViewModel?.Dispose();
            });
            base.CleanUp(selfDestruct);
        }
    }
}
