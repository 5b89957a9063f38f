/*
 * Holds the main window's state and routes the events of the database and the device manager into
 * it. A database patient change reloads the sessions on the window dispatcher.
 * HandlePatientChanged then rebuilds PatientViewModel and pushes it to every measurement and
 * settings page. Device test data goes through DeviceActionDispatcher to HandleNewTestData, which
 * passes it to the patient and refreshes the current page. Closing is coordinated through
 * AllowsClosing: the current page's IsSavingAsync changes and each registered dialog's
 * ClosingAsyncCompletedAction both lead to CloseWindow. Dispose undoes the subscriptions made in
 * the constructor and disposes the device manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using DRATELIO.Common.FeedbackReportingService;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.Tracking;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Commands;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using SELDAVEX.Common.DatabaseInterface;
using IDialogService = DRATELIO.ViewModelsLib.Interface.IDialogService;

namespace DRATELIO.GuiViewModels
{
    /// <summary>
    /// The view model of a module program's main window: the patient of the database with its
    /// sessions, the devices, the current page, the dialogs and the window commands. Test data that
    /// a device sends goes to the patient's new session; device actions wait while the dispatcher
    /// is paused (e.g. during a patient transfer).
    /// </summary>
    public abstract class ModuleWindowViewModel : BaseViewModel, IDisposable
    {
        /// <summary>
        /// The window supplies the dispatcher for device and patient updates and is closed by the
        /// assert methods and by CloseWindow.
        /// </summary>
        protected readonly Window m_window;
        protected readonly IModuleDatabase m_database;

        private readonly IDeviceManager m_deviceManager;
        private readonly IPrintContext m_printContext;
        /// <summary>
        /// Backing field of CurrentPageViewModel; its setter keeps the PropertyChanged subscription
        /// on this page only.
        /// </summary>
        private IPageViewModel m_currentPageViewModel;

        protected ModuleWindowViewModel(Window window, IModuleDatabase database, IDialogService dialogService, IDeviceManager deviceManager, IPrintContext printContext, ApplicationInsightsTelemetryCollector telemetryCollector)
        {
            // The tracker is a single static instance, so each construction replaces the collector
            // that every window uses.
            Common.Tracking.Wpf.Tracker.Instance.TelemetryCollector = telemetryCollector;

            // Only window, database and device manager are checked; printContext and dialogService
            // are stored as given.
            m_window = window ?? throw new ArgumentNullException(nameof(window));
            m_database = database ?? throw new ArgumentNullException(nameof(database));
            m_deviceManager = deviceManager ?? throw new ArgumentNullException(nameof(deviceManager));
            m_printContext = printContext;
            DialogService = dialogService;

            // Both get the window's dispatcher. DeviceCollectionViewModel is disposed in Dispose
            // before the device manager it reads from.
            DeviceActionDispatcher = new ActionDispatcher(m_window.Dispatcher);
            DeviceCollectionViewModel = new DeviceCollectionViewModel(m_deviceManager, m_window.Dispatcher);

            // These three subscriptions are removed in Dispose; a handler added here without its
            // removal there would keep this object alive after disposal.
            m_deviceManager.Subscribe<DeviceConnectionStatusChangedEventArgs>(OnDeviceConnectionStatusChanged);
            m_deviceManager.Subscribe<DeviceTestDataReceivedEventArgs>(OnDeviceTestDataReceived);
            m_database.PatientChanged += OnDatabasePatientChanged;
        }

        #region Properties

        public IPageViewModel CurrentPageViewModel
        {
            get => m_currentPageViewModel;
            // The old page is detached before it is replaced, so its later IsSavingAsync changes
            // no longer reach CurrentPageViewModel_PropertyChanged. Assigning the same page again
            // unsubscribes and resubscribes it, so it never gets the handler twice, and
            // MakeCurrent runs again.
            set
            {
                if (m_currentPageViewModel != null)
                {
                    m_currentPageViewModel.PropertyChanged -= CurrentPageViewModel_PropertyChanged;
                }

                m_currentPageViewModel = value;

                if (m_currentPageViewModel != null)
                {
                    m_currentPageViewModel.PropertyChanged += CurrentPageViewModel_PropertyChanged;
                    // MakeCurrent runs on every non-null assignment, after the subscription, so
                    // changes it raises are already seen by this object.
                    m_currentPageViewModel.MakeCurrent();
                }

                OnPropertyChanged(nameof(CurrentPageViewModel));
            }
        }

        /// <summary>
        /// Starts as NullInstance rather than null, and HandlePatientChanged falls back to
        /// NullInstance, so code reading it needs no null check.
        /// </summary>
        public PatientViewModel PatientViewModel { get; private set; } = PatientViewModel.NullInstance;

        public SettingsCollectionViewModel SettingsCollectionViewModel { get; protected set; }

        public DeviceCollectionViewModel DeviceCollectionViewModel { get; }

        /// <summary>
        /// Keyed by command: registering an exporter for a command that already has one replaces
        /// its entry.
        /// </summary>
        public CommandViewModelCollection<CommandEnum> CommandViewModels { get; } = new CommandViewModelCollection<CommandEnum>();

        /// <summary>
        /// Read by AllowsClosing, so every dialog registered here can hold the program open while
        /// IsClosingAsync is true.
        /// </summary>
        public Dictionary<CommandEnum, IDialogViewModel> DialogViewModels { get; } = new Dictionary<CommandEnum, IDialogViewModel>();

        public IDialogService DialogService { get; }

        /// <summary>
        /// Runs the actions caused by devices (new test data); paused while they must wait.
        /// </summary>
        public ActionDispatcher DeviceActionDispatcher { get; }

        /// <summary>
        /// False while the current page saves or a dialog finishes its work before the program closes.
        /// </summary>
        public bool AllowsClosing => CurrentPageViewModel?.IsSavingAsync != true && DialogViewModels.Values.All(d => !d.IsClosingAsync);

        public bool IsDatabasePersistent => m_database.IsPersistent;

        /// <summary>
        /// A method call on the database, run on each read of the property.
        /// </summary>
        public bool DatabaseSupportsMultiPatientTransfer => m_database.SupportsMultiPatientTransfer();

        public abstract IEnumerable<MeasurementPageViewModel> MeasurementPageViewModels { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Adds a command that exports the current session into the export directory; the integration
        /// export writes the files its settings name and is shown only when an integration type is set.
        /// </summary>
        public void RegisterSessionExporter(CommandEnum command, ISessionExporter<string> exporter)
        {
            // Only ExportXml writes an .xml file; ExportPdf, ExportIntegration and any other
            // command use the PDF extension. For example, ExportIntegration gets the PDF extension
            // and the IntegrationSettingsPageTitle label, and is visible only while
            // IntegrationType is not None.
            var isXml = CommandEnum.ExportXml == command;
            var isIntegration = CommandEnum.ExportIntegration == command;

            // The command can run only when the current session has measurements; any null along
            // the chain gives false. The export is started without waiting, and its exceptions go
            // to the message logger. The settings are read inside the visibility lambda, so each
            // evaluation sees their current values. Commands other than the three export commands
            // are always visible, because !isXml is true for them.
            CommandViewModels[command] = new CommandViewModel(
                new SimpleCommand(
                    () => PatientViewModel.SessionCollectionViewModel?.CurrentSessionViewModel?.HasMeasurements == true,
                    () => ExportAsync(command, exporter, isXml ? FileExtensions.Xml : FileExtensions.Pdf).FireAndForgetSafeAsync(MessageLogger.Instance)),
                stringId: isXml ? StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_TO_XML
                        : isIntegration ? StringIDEnum.IntegrationSettingsPageTitle : StringIDEnum.GENERAL_EXPORT_SETTINGS_EXPORT_TO_PDF,
                visibilityFunc: _ => CommandEnum.ExportPdf == command ? SettingsManager.Get<ExportSettings>().EnablePdfExport
                                   : isIntegration ? IntegrationTypeEnum.None != SettingsManager.Get<IntegrationSettings>().IntegrationType
                                   : !isXml || SettingsManager.Get<ExportSettings>().EnableXmlExport);
        }

        /// <summary>
        /// Adds a dialog whose state takes part in closing the program.
        /// </summary>
        public void RegisterDialogViewModel(CommandEnum command, IDialogViewModel dialogViewModel)
        {
            // A second registration for the same command replaces the dictionary entry.
            DialogViewModels[command] = dialogViewModel;
            // Changes of the dialog re-raise AllowsClosing, and the completed action lets the
            // dialog close the window once its closing work ends.
            dialogViewModel.PropertyChanged += DialogViewModel_PropertyChanged;
            dialogViewModel.ClosingAsyncCompletedAction = CloseWindow;
        }

        /// <summary>
        /// Asks what to do with the changes of the current page: Yes saves them, No drops them.
        /// None when the page has no changes.
        /// </summary>
        public MessageBoxResult PromptToLeavePage(bool canCancel = false)
        {
            var page = CurrentPageViewModel;
            // No current page, or a page without changes, gives None without asking the user.
            if (page?.IsModified != true)
            {
                return MessageBoxResult.None;
            }

            var isSettingsPage = page is SettingsPageViewModel;
            // The Cancel button is offered only when canCancel is true.
            var response = DialogService.ShowMessage(
                LanguageReader.Instance.GetString(isSettingsPage ? StringIDEnum.MessageBox_Unstored_Settings_Message : StringIDEnum.MessageBox_Unstored_Message),
                LanguageReader.Instance.GetString(isSettingsPage ? StringIDEnum.MessageBox_Unstored_Settings_Caption : StringIDEnum.MessageBox_Unstored_Caption),
                canCancel ? PromptButtons.YesNoCancel : PromptButtons.YesNo,
                PromptImage.Question);

            switch (response)
            {
                case PromptResponse.Yes:
                    page.Save();
                    return MessageBoxResult.Yes;
                case PromptResponse.No:
                    page.Undo();
                    return MessageBoxResult.No;
                // Cancel and any response other than Yes or No give Cancel, and the page is
                // neither saved nor undone.
                default:
                    return MessageBoxResult.Cancel;
            }
        }

        /// <summary>
        /// Does nothing when no page is current.
        /// </summary>
        public void ForceUpdateOfCurrentPage() => CurrentPageViewModel?.MakeCurrent();

        public async Task LoadSessionsForSelectedPatientAsync()
        {
            // When the database reports no selected session, -1 is passed to the measurement
            // selection below.
            var (patient, sessions, selectedSession) = await m_database.LoadSessionsAsync(m_database.SelectedPatient);
            HandlePatientChanged(patient, sessions);

            // The selection is skipped when the rebuilt PatientViewModel has no model. The
            // navigation after it always runs.
            if (PatientViewModel.Model != null)
            {
                PatientViewModel.SessionCollectionViewModel.SelectFirstMeasurementViewModel(selectedSession?.Id ?? -1);
            }

            NavigateToCurrentMeasurement();
        }

        /// <summary>
        /// Loads the patient that the database selected at start-up; a new session that an earlier
        /// run left in its autosave backup is restored.
        /// </summary>
        public async Task LoadSessionsForInitialPatientAsync()
        {
            // The selected session from the database is ignored here; the selection below uses the
            // patient's InitialSessionId instead.
            var (patient, sessions, _) = await m_database.LoadSessionsAsync(m_database.SelectedPatient);
            HandlePatientChanged(patient, sessions);

            if (PatientViewModel.Model != null)
            {
                if (PatientViewModel.HasAutosaveBackup)
                {
                    // A new session is added only when none is mutable, so the backup is always
                    // restored with a mutable session present.
                    if (PatientViewModel.SessionCollectionViewModel.MutableSessionViewModel == null)
                    {
                        PatientViewModel.SessionCollectionViewModel.AddNewSession();
                    }

                    // The message is shown only after the restore has finished.
                    await PatientViewModel.RestoreAutosaveBackupAsync();
                    DialogService.ShowMessage(
                        LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Restored_Message),
                        LanguageReader.Instance.GetString(StringIDEnum.MessageBox_Restored_Caption),
                        PromptButtons.Ok,
                        PromptImage.Information);
                }

                PatientViewModel.SessionCollectionViewModel.SelectFirstMeasurementViewModel(PatientViewModel.InitialSessionId);
            }

            NavigateToCurrentMeasurement();
        }

        /// <summary>
        /// Tells the user and closes the program when the database is not connected.
        /// </summary>
        public void AssertDatabaseIsConnected()
        {
            // Close is requested on the window, and the method then returns to its caller.
            if (!m_database.IsConnected)
            {
                DialogService.ShowMessage(
                    LanguageReader.Instance.GetString(StringIDEnum.MessageBox_ApplicationDisconnected_Message),
                    LanguageReader.Instance.GetString(StringIDEnum.MessageBox_ConnectionLost_Caption),
                    PromptButtons.Ok,
                    PromptImage.Error);
                m_window.Close();
            }
        }

        /// <summary>
        /// Tells the user and closes the program when the database has no selected patient.
        /// </summary>
        public void AssertPatientIsSelected()
        {
            // Only a connected database is checked, so a disconnected one is left to
            // AssertDatabaseIsConnected and not reported twice.
            if (m_database.IsConnected && m_database.SelectedPatient == null)
            {
                DialogService.ShowMessage(
                    LanguageReader.Instance.GetString(StringIDEnum.MessageBox_NoPatientSelected_Message),
                    LanguageReader.Instance.GetString(StringIDEnum.MessageBox_NoPatientSelected_Caption),
                    PromptButtons.Ok,
                    PromptImage.Warning);
                m_window.Close();
            }
        }

        /// <summary>
        /// A settings page that shows the given view under the given title; the export view shows and
        /// edits the export settings, the display view the display settings.
        /// </summary>
        protected SettingsPageViewModel CreateSettingsPageViewModel(StringIDEnum titleId, FrameworkElement view)
            => new ViewSettingsPageViewModel(titleId, view, Enumerable.Empty<SettingsPageViewModel>(),
                StringIDEnum.IDS_SETTINGS_EXPORT == titleId ? new ExportSettingsPageViewModel(SettingsManager.Get<ExportSettings>(), DialogService)
                : StringIDEnum.IDS_SETTINGS_DISPLAY == titleId ? new DisplaySettingsPageViewModel(SettingsManager.Get<GeneralSettings>()) : null);

        /// <summary>
        /// A settings group under the given title that holds the module's own settings pages of the group:
        /// the application pages (language, about, feedback) or the general pages (report, integration).
        /// </summary>
        protected SettingsPageViewModel CreateCompositeSettingsPageViewModel(StringIDEnum titleId)
        {
            // Any other title gives an empty group with no view and no child pages.
            switch (titleId)
            {
                case StringIDEnum.IDS_SETTINGS_APPLICATION:
                    return new ViewSettingsPageViewModel(titleId, null, new SettingsPageViewModel[]
                    {
                        new BasicSettingsPageViewModel(SettingsManager.Get<GeneralSettings>()),
                        new AboutPageViewModel(),
                        new FeedbackPageViewModel(new FeedbackReportingService(), DialogService)
                    });
                case StringIDEnum.IDS_SETTINGS_GENERAL:
                    return new ViewSettingsPageViewModel(titleId, null, new SettingsPageViewModel[]
                    {
                        new ReportSettingsPageViewModel(SettingsManager.Get<ReportSettings>()),
                        new IntegrationSettingsPageViewModel(SettingsManager.Get<IntegrationSettings>(), DialogService)
                    });
                default:
                    return new ViewSettingsPageViewModel(titleId, null, Enumerable.Empty<SettingsPageViewModel>());
            }
        }

        /// <summary>
        /// The subscriptions are removed before the device manager is disposed.
        /// DeviceCollectionViewModel is disposed before the manager it was built on. The device
        /// manager is disposed here, although it was passed in.
        /// </summary>
        public void Dispose()
        {
            m_database.PatientChanged -= OnDatabasePatientChanged;
            m_deviceManager.Unsubscribe<DeviceConnectionStatusChangedEventArgs>(OnDeviceConnectionStatusChanged);
            m_deviceManager.Unsubscribe<DeviceTestDataReceivedEventArgs>(OnDeviceTestDataReceived);
            DeviceCollectionViewModel.Dispose();
            m_deviceManager.Dispose();
        }

        /// <summary>
        /// Shows the given patient and hands it to the pages.
        /// </summary>
        protected virtual void HandlePatientChanged(IPatient patient, IEnumerable<ISession> sessions)
        {
            // The shared NullInstance is never released; only a patient view model created by this
            // method is.
            if (PatientViewModel != PatientViewModel.NullInstance)
            {
                PatientViewModel.Release();
            }

            // A null patient gives NullInstance, and the sessions are then not used.
            PatientViewModel = patient != null
                ? new PatientViewModel(patient, sessions, m_database, m_printContext)
                : PatientViewModel.NullInstance;

            // Null entries in MeasurementPageViewModels are skipped.
            foreach (var pageViewModel in MeasurementPageViewModels.Where(p => p != null))
            {
                pageViewModel.UpdateFrom(PatientViewModel);
            }

            // SettingsCollectionViewModel stays null until a derived class sets it; until then no
            // settings page is updated.
            foreach (var settingsPageViewModel in SettingsCollectionViewModel?.AllSettingsPageViewModels ?? Enumerable.Empty<SettingsPageViewModel>())
            {
                settingsPageViewModel.UpdateFrom(PatientViewModel);
            }

            // Raised after all pages have the new patient, so bindings refresh against updated
            // pages.
            OnPropertyChanged(nameof(PatientViewModel));
        }

        /// <summary>
        /// Hands the current device to the pages.
        /// </summary>
        protected virtual void OnDeviceConnectionStatusChanged(object sender, DeviceConnectionStatusChangedEventArgs args)
        {
            // The update runs through the window's dispatcher because the device manager may raise
            // this event on another thread.
            m_window.Dispatcher.SafeInvoke(() =>
            {
                var deviceViewModel = DeviceCollectionViewModel.CurrentDeviceViewModel;
                foreach (var pageViewModel in MeasurementPageViewModels.Where(p => p != null))
                {
                    pageViewModel.UpdateFrom(deviceViewModel.DeviceProperties, deviceViewModel);
                }

                // The current page is remade after all pages have the new device.
                ForceUpdateOfCurrentPage();
            });
        }

        /// <summary>
        /// Shows the page of the current measurement; the window does it, the base does nothing.
        /// </summary>
        protected virtual void NavigateToCurrentMeasurement()
        {
        }

        /// <summary>
        /// InvalidateRequerySuggested makes WPF ask every command's CanExecute again, so commands
        /// follow the dialog's state.
        /// </summary>
        protected virtual void DialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(AllowsClosing));
            CommandManager.InvalidateRequerySuggested();
        }

        private void CurrentPageViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Other property changes of the page are ignored.
            if (nameof(IPageViewModel.IsSavingAsync) == e.PropertyName)
            {
                OnPropertyChanged(nameof(AllowsClosing));

                //Closing waits for the saving of the page
                if (!CurrentPageViewModel.IsSavingAsync && (m_window as IBaseWindow)?.IsClosing == true)
                {
                    CloseWindow();
                }
            }
        }

        /// <summary>
        /// The work goes through DeviceActionDispatcher, so while the dispatcher is paused it is
        /// held back instead of running at once.
        /// </summary>
        private void OnDeviceTestDataReceived(object sender, DeviceTestDataReceivedEventArgs args)
            => DeviceActionDispatcher.AddOrInvoke(() => HandleNewTestData(args.TestData));

        private void HandleNewTestData(ITestData testData)
        {
            // Null data, or data the patient does not accept, is only logged; the page and
            // navigation are left as they are.
            if (testData == null || !PatientViewModel.AcceptsNewTestData(testData))
            {
                MessageLogger.Instance.LogInfo(GetType(), "Received test data was not taken by the current patient.");
                return;
            }

            // The data is handed over first, so the navigation and refresh that follow see the new
            // measurement.
            PatientViewModel.HandleNewTestData(testData);
            NavigateToCurrentMeasurement();
            ForceUpdateOfCurrentPage();
        }

        /// <summary>
        /// Both patient ids are ignored: the sessions of the database's currently selected patient
        /// are loaded. The load is not awaited, and its exceptions go to the message logger.
        /// </summary>
        private void OnDatabasePatientChanged(int oldPatientId, int newPatientId)
            => m_window.Dispatcher.SafeInvoke(() => LoadSessionsForSelectedPatientAsync().FireAndForgetSafeAsync(MessageLogger.Instance));

        private async Task ExportAsync(CommandEnum command, ISessionExporter<string> exporter, string fileExtension)
        {
            var exportSettings = SettingsManager.Get<ExportSettings>();
            DialogService.ShowProcessingIndicator(command);
            try
            {
                // CreateDirectory does nothing when the directory already exists.
                Directory.CreateDirectory(exportSettings.ExportDirectory);
                var target = exportSettings.ToFilePath(fileExtension, PatientViewModel);
                // The command's CanExecute allowed running only when the current session had
                // measurements.
                var session = PatientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.GetModel();
                await exporter.ExportAsync(target, PatientViewModel.Model, session);
            }
            catch (Exception e)
            {
                // Every failure, including the directory creation, is shown to the user and logged
                // with the command in the text.
                DialogHandler.PromptUserAndLogError(this, ErrorEnum.Error, e, $"Failed to export the session ({command}).");
            }
            finally
            {
                // The indicator is hidden in finally, so it is removed even when the export fails.
                DialogService.HideProcessingIndicator(command);
            }
        }

        /// <summary>
        /// Used both after a page finishes saving and as each dialog's closing action; a window
        /// that is not an IBaseWindow is simply closed.
        /// </summary>
        private void CloseWindow()
        {
            (m_window as IBaseWindow)?.ResetIsClosing();
            m_window.Close();
        }

        #endregion
    }
}
