/*
 * Builds the sessions window's view model: five measurement pages, commands shared between the
 * audiometry pages, session exporters chosen from the export settings, and, when the database
 * supports session transfer, patient upload and download commands. Most commands read the shown
 * page's test data through CurrentTestDataViewModel. Their availability therefore follows
 * whichever measurement page is current rather than being fixed at construction. The inherited
 * CurrentPageViewModel, PatientViewModel and CommandViewModels form the shared state.
 * Property-change handlers set up in the constructor and in HandlePatientChanged keep the
 * navigator, the command states and the page's command processing in step with that state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.Tracking;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib.Class;
using DRATELIO.GeneralViewLib.PatientManagement.ViewModels;
using DRATELIO.GeneralViewLib.Printing;
using DRATELIO.GeneralViewLib.ViewModels;
using DRATELIO.GuiViewModels;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Commands;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.Hardware.DeviceManagement;
using DRATELIO.Integration.Xml;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Exporting;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.Settings.Enums;
using DRATELIO.MeasurementViewModels;
using DeviceViewModel = DRATELIO.GuiViewModels.DeviceViewModel;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;

namespace DRATELIO.Sessions
{
    public class MainWindowViewModel : ModuleWindowViewModel
    {
        /// <summary>
        /// Each measurement page gets its own SessionPrintTemplateProvider. The fields are typed as
        /// MeasurementPageViewModel, so this class reaches only the common members of the pages,
        /// such as CommandViewModels and PrintingService.
        /// </summary>
        private readonly MeasurementPageViewModel m_impedancePageViewModel = new ImpedancePageViewModel(new SessionPrintTemplateProvider());
        private readonly MeasurementPageViewModel m_audiometryPageViewModel = new AudiometryPageViewModel(new SessionPrintTemplateProvider());
        private readonly MeasurementPageViewModel m_multiAudiometryPageViewModel = new MultiAudiometryPageViewModel(new SessionPrintTemplateProvider());
        private readonly MeasurementPageViewModel m_oaePageViewModel = new OaePageViewModel(new SessionPrintTemplateProvider());
        /// <summary>
        /// The page without measurements is the one page built without a print template provider.
        /// </summary>
        private readonly MeasurementPageViewModel m_noMeasurementPageViewModel = new NoMeasurementPageViewModel();

        private static readonly string[] m_assemblyNames = { "GUIAudiometry.exe", "GUIImpedance.exe", "GUISessions.exe", "GUIOae.exe" };
        /// <summary>
        /// These devices go to the SingleDeviceManager in the base constructor call. The array is
        /// static because arguments to base(...) cannot refer to instance fields.
        /// </summary>
        private static readonly DeviceEnum[] m_supportedDevices = { DeviceEnum.Otoconnect, DeviceEnum.Otoconnect2, DeviceEnum.DRATELIO_MID_41, DeviceEnum.Piccolo };


        /// <summary>
        /// The base constructor runs first, so the inherited command table, settings and dialog
        /// service exist before the commands, exporters and handlers below are added to them.
        /// </summary>
        public MainWindowViewModel(MainWindow mainWindow, IModuleDatabase database, IDialogService dialogService)
            : base(mainWindow, database, dialogService, new SettingsHandlingDecorator(new SingleDeviceManager(m_supportedDevices)), new SessionPrintContext(), new ApplicationInsightsTelemetryCollector("00000000-0000-0000-0000-000000000000", ApplicationInfo.BuildVersion, new WpfEnvironment()))
        {
            // The legend command is built once here and the same instance is given to the single
            // audiometry page, so its activation state is shared by both pages. CanExecute and the
            // resolver compare SupportsAudiogramLegend with true, so a null
            // CurrentTestDataViewModel counts as not executable. The execute action dereferences
            // it directly and relies on that check having passed.
            m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.ToggleAudiogramLegend] = new CommandViewModel(
                new SimpleCommand(() => (CurrentTestDataViewModel?.SupportsAudiogramLegend == true), () => { CurrentTestDataViewModel.ToggleAudiogramLegend(); m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.ToggleAudiogramLegend].ToggleActivation(); }),
                executabilityResolver: x => (CurrentTestDataViewModel?.SupportsAudiogramLegend == true),
                stringId: TranslationLib.StringIDEnum.IDS_AUDIOGRAM_LEGEND,
                keyGestures: new KeyGesture(Key.L, ModifierKeys.Control));
            // Assigning the same CommandViewModel instance, not a copy, means ToggleActivation on
            // one page shows on the other too.
            m_audiometryPageViewModel.CommandViewModels[CommandEnum.ToggleAudiogramLegend] = m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.ToggleAudiogramLegend];

            // Grades of hearing loss follows the same pattern as the legend: built once, bound to
            // Ctrl+H, guarded by SupportsGradesOfHearingLoss, and shared with the audiometry page.
            m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.ToggleGradesOfHearingLoss] = new CommandViewModel(
                new SimpleCommand(() => (CurrentTestDataViewModel?.SupportsGradesOfHearingLoss == true), () => { CurrentTestDataViewModel.ToggleGradesOfHearingLoss(); m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.ToggleGradesOfHearingLoss].ToggleActivation(); }),
                executabilityResolver: x => (CurrentTestDataViewModel?.SupportsGradesOfHearingLoss == true),
                stringId: TranslationLib.StringIDEnum.IDS_GRADES_COMMAND,
                keyGestures: new KeyGesture(Key.H, ModifierKeys.Control));
            m_audiometryPageViewModel.CommandViewModels[CommandEnum.ToggleGradesOfHearingLoss] = m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.ToggleGradesOfHearingLoss];

            // The parameter comes from paramFunc, the patient's SessionCollectionViewModel.
            // CanExecute requires the command to be supported, a current session with
            // measurements, and test comparison support. The resolver also requires a persistent
            // patient. Executing only flips IsComparingTests; the handler added in
            // HandlePatientChanged reacts to that flip by navigating.
            m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.CompareSessions] = new CommandViewModel(
                new ParameterCommand<SessionCollectionViewModel>(
                    collection => m_multiAudiometryPageViewModel.CommandViewModels.Seek(CommandEnum.CompareSessions).IsSupported && collection.CurrentSessionViewModel != null && collection.CurrentSessionViewModel.HasMeasurements && CurrentTestDataViewModel?.SupportsTestComparison == true,
                    collection => { collection.IsComparingTests = !collection.IsComparingTests; }),
                executabilityResolver: (collection) => PatientViewModel.IsPersistent && CurrentTestDataViewModel?.SupportsTestComparison == true,
                stringId: TranslationLib.StringIDEnum.IDS_COMPARE_SESSIONS_CONTEXT_MENU,
                keyGestures: new KeyGesture(Key.T, ModifierKeys.Control),
                paramFunc: () => PatientViewModel.SessionCollectionViewModel);
            // Shared with the audiometry page for the same reason as the two toggle commands
            // above.
            m_audiometryPageViewModel.CommandViewModels[CommandEnum.CompareSessions] = m_multiAudiometryPageViewModel.CommandViewModels[CommandEnum.CompareSessions];

            // SettingsPageViewModels is an iterator, so its pages are created when the collection
            // enumerates it, and created again on any further enumeration.
            SettingsCollectionViewModel = new SettingsCollectionViewModel(SettingsPageViewModels);
            // ToggleLoggingPage is called once, right after the collection is built.
            SettingsCollectionViewModel.ToggleLoggingPage();

            // The exporter receives a lambda, so it prints with the printing service of the page
            // that is current at export time, not at construction.
            RegisterSessionExporter(CommandEnum.ExportPdf, new PdfExporter(() => DefaultPrintingService));
            // The XmlFormat setting registers at most one ExportXml exporter: None registers
            // nothing and only logs, and any other unknown value throws, which aborts construction
            // of the window view model.
            switch (SettingsManager.Get<DRATELIO.Settings.AllUsers.Categories.ExportSettings>().XmlFormat)
            {
                case XmlFormat.None:
                    MessageLogger.Instance.LogInfo(GetType(), "Use settings option 'EnableXmlExport' to hide XML export button.");
                    break;
                case XmlFormat.ExportingXml:
                    // The lambda re-reads the current session on each export. OfType keeps only
                    // MeasurementViewModel entries and passes on their Model objects.
                    RegisterSessionExporter(CommandEnum.ExportXml, new XmlExporter(() => PatientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().Select(m => m.Model)));
                    break;
                case XmlFormat.OtoAccess:
                    // OtoAccess format uses a factory that builds a new NoahWriter for each
                    // patient and session pair, with the same measurement-model source as the
                    // plain XML exporter.
                    RegisterSessionExporter(CommandEnum.ExportXml, new ViewModelsLib.Exporting.ContingencyNoahExporter((patient, session) => new Database.Xml.Noah.Export.NoahWriter(patient, session), () => PatientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().Select(m => m.Model)));
                    break;
                default:
                    throw new ArgumentOutOfRangeException("XmlFormat");
            }
            // The integration exporter is always registered. It prints through
            // ReportPrintingService, which is the impedance page's printing service whatever page
            // is shown.
            RegisterSessionExporter(CommandEnum.ExportIntegration, new IntegrationExporter(SettingsManager.Get<DRATELIO.Settings.AllUsers.Categories.IntegrationSettings>(), () => PatientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().Select(m => m.Model), () => PatientViewModel.ExtraModel, () => ReportPrintingService));
            // Print is enabled only on a measurement page whose current session has measurements.
            // The ?. chain compared with true treats a missing collection or session as not
            // executable. The cast in the execute action relies on the same type check in
            // CanExecute.
            CommandViewModels[CommandEnum.Print] = new CommandViewModel(
                new SimpleCommand(
                    () => CurrentPageViewModel is MeasurementPageViewModel && PatientViewModel.SessionCollectionViewModel?.CurrentSessionViewModel?.HasMeasurements == true,
                    () => ((MeasurementPageViewModel)CurrentPageViewModel).CreatePrintPreviewModel().PrintCommand.Execute(null)),
                TranslationLib.StringIDEnum.Common_Print);

            // Upload and download exist only when the database supports session transfer;
            // otherwise neither command nor its dialog is registered.
            if (database.SupportsSessionTransfer())
            {
                // One patient manager serves both commands, and its Uploader and Downloader are
                // registered as their dialogs.
                InteractiveDbPatientManager patientManager = new InteractiveDbPatientManager(database, new SessionPrintContext(), dialogService);

                CommandViewModels[CommandEnum.UploadPatient] = new CommandViewModel(new ParameterCommand<DeviceViewModel>(async device =>
                {
                    // Device actions stay paused for the whole prompt and transfer. They are
                    // resumed after both the cancelled and the completed path.
                    DeviceActionDispatcher.Pause();
                    // Choosing Cancel when asked to leave the page skips the transfer entirely.
                    if (MessageBoxResult.Cancel != PromptToLeavePage(true))
                    {
                        ForceUpdateOfCurrentPage();
                        Tracker.Instance.TrackEvent("UPLOAD", "Patients", "Patient upload was requested.");
                        await patientManager.UploadTo(device.GetInterface<IDevicePatientDestination>());
                        // An upload can change which patient the database has selected. Only then
                        // is the selected patient reloaded, so an upload of the already shown
                        // patient keeps the current view.
                        if (PatientViewModel.UniqueId != database.SelectedPatient.UniqueId)
                        {
                            await LoadSelectedPatient();
                        }
                    }
                    DeviceActionDispatcher.Resume();
                }), TranslationLib.StringIDEnum.IDS_UPLOAD_PATIENT);
                RegisterDialogViewModel(CommandEnum.UploadPatient, patientManager.Uploader);

                CommandViewModels[CommandEnum.DownloadPatient] = new CommandViewModel(new ParameterCommand<DeviceViewModel>(async device =>
                {
                    DeviceActionDispatcher.Pause();
                    if (MessageBoxResult.Cancel != PromptToLeavePage(true))
                    {
                        ForceUpdateOfCurrentPage();
                        Tracker.Instance.TrackEvent("DOWNLOAD", "Patients", "Patient download was requested.");
                        TransferStatus transferStatus = await patientManager.DownloadFrom(device.GetInterface<IDevicePatientSource>());
                        // For example, a download ending with any status other than Finished, or a
                        // database that transfers several patients, leaves the loaded patient as
                        // it was. Otherwise the patient is reloaded and the most recently updated
                        // session is selected.
                        if (TransferStatus.Finished == transferStatus && !DatabaseSupportsMultiPatientTransfer)
                        {
                            await LoadSelectedPatient();
                            PatientViewModel?.SessionCollectionViewModel.SelectMostRecentlyUpdatedSessionViewModel();
                        }
                    }
                    DeviceActionDispatcher.Resume();
                }), TranslationLib.StringIDEnum.IDS_DOWNLOAD_PATIENT);
                RegisterDialogViewModel(CommandEnum.DownloadPatient, patientManager.Downloader);
            }

            // When the page changes, the legend command raises its property change so bound
            // controls re-query it. Because the instance is shared, this refreshes it on both
            // audiometry pages.
            PropertyChanged += (sender, eventArgs) =>
            {
                switch (eventArgs.PropertyName)
                {
                    case nameof(ModuleWindowViewModel.CurrentPageViewModel):
                        m_audiometryPageViewModel.CommandViewModels[CommandEnum.ToggleAudiogramLegend].RaisePropertyChanged();
                        break;
                }
            };
        }

        /// <summary>
        /// The result is null when the current page is not a measurement page, which is why the
        /// command predicates compare with true.
        /// </summary>
        private TestDataViewModel CurrentTestDataViewModel => (CurrentPageViewModel as MeasurementPageViewModel)?.CurrentTestDataViewModel;
        private IPrintingService DefaultPrintingService => CurrentPageViewModel?.PrintingService;
        /// <summary>
        /// The result is always the impedance page's service, independent of CurrentPageViewModel.
        /// </summary>
        private IPrintingService ReportPrintingService => m_impedancePageViewModel?.PrintingService;

        /// <summary>
        /// The result is null if m_window is not a MainWindow.
        /// </summary>
        public MainWindow MainWindow => m_window as MainWindow;

        /// <summary>
        /// The pages are yielded in a fixed order, impedance first and the no-measurement page
        /// last, and the same field instances are returned on every enumeration.
        /// </summary>
        public override IEnumerable<MeasurementPageViewModel> MeasurementPageViewModels
        {
            get
            {
                yield return m_impedancePageViewModel;
                yield return m_audiometryPageViewModel;
                yield return m_multiAudiometryPageViewModel;
                yield return m_oaePageViewModel;
                yield return m_noMeasurementPageViewModel;
            }
        }

        /// <summary>
        /// The composite and single-view pages are created fresh on every enumeration, in the order
        /// they are listed here.
        /// </summary>
        private IEnumerable<SettingsPageViewModel> SettingsPageViewModels
        {
            get
            {
                yield return CreateCompositeSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_APPLICATION);
                yield return CreateCompositeSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_GENERAL);
                yield return CreateSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_DISPLAY, new Settings.Pages.DisplaySettingsView());
                yield return CreateSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_EXPORT, new Settings.Pages.ExportSettingsView());
                yield return CreateCompositeSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_DEVICE);

                yield return CreateCompositeSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_MEASUREMENTS);
                yield return CreateSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_COMPARISON, new Settings.Pages.ComparisonSettingsView());
                yield return CreateSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_PRE_EXAMINATION, new Settings.Pages.PreExaminationSettingsView());
                yield return CreateSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_CALIBRATIONS, new Settings.Pages.CalibrationSettingsView());
                yield return CreateSettingsPageViewModel(TranslationLib.StringIDEnum.IDS_SETTINGS_MEMOS, new Settings.Pages.MemoSettingsView());
            }
        }

        /// <summary>
        /// The LoadPatient processing indicator is shown only while the sessions of the selected
        /// patient load.
        /// </summary>
        private async Task LoadSelectedPatient()
        {
            DialogService.ShowProcessingIndicator(CommandEnum.LoadPatient);
            await LoadSessionsForSelectedPatientAsync();
            DialogService.HideProcessingIndicator(CommandEnum.LoadPatient);
        }

        /// <summary>
        /// The base handling runs first. Then the current page's command processing is stopped
        /// while any dialog is visible and restarted when it hides.
        /// </summary>
        protected override void DialogViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            base.DialogViewModel_PropertyChanged(sender, e);
            switch (e.PropertyName)
            {
                case "IsVisible":
                    if (sender is IDialogViewModel dialogViewModel)
                    {
                        if (dialogViewModel.IsVisible)
                        {
                            CurrentPageViewModel.StopCommandProcessing();
                        }
                        else
                        {
                            CurrentPageViewModel.RestartCommandProcessing();
                        }
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Runs after the base has set up the new patient. It subscribes handlers to that patient's
        /// session collection and patient view model.
        /// </summary>
        protected override void HandlePatientChanged(SELDAVEX.Common.DatabaseInterface.IPatient patient, IEnumerable<SELDAVEX.Common.DatabaseInterface.ISession> sessions)
        {
            base.HandlePatientChanged(patient, sessions);
            PatientViewModel.SessionCollectionViewModel.PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(SessionCollectionViewModel.IsComparingTests):
                        // The navigator is shown only when comparison is switched on, but
                        // navigation to the current measurement happens in both directions.
                        if (PatientViewModel.SessionCollectionViewModel.IsComparingTests)
                        {
                            MainWindow.ShowNavigator();
                        }
                        NavigateToCurrentMeasurement();
                        // The call is queued at Loaded priority, so it runs after higher-priority
                        // layout and render work already queued. By then the navigation menu holds
                        // the newly navigated item container.
                        MainWindow.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, (Action)(() => MainWindow.NavigationMenu.NavigatedItemContainer.BringIntoView()));
                        break;
                }
            };
            PatientViewModel.PropertyChanged += (s, e) =>
            {
                switch (e.PropertyName)
                {
                    case nameof(PatientViewModel.IsExpanded):
                        // Expanding the patient shows the navigator only when the database is not
                        // persistent.
                        if (PatientViewModel.IsExpanded && !IsDatabasePersistent)
                        {
                            MainWindow.ShowNavigator();
                        }
                        break;
                }
            };
        }

        protected override void OnDeviceConnectionStatusChanged(object sender, DeviceConnectionStatusChangedEventArgs args)
        {
            base.OnDeviceConnectionStatusChanged(sender, args);

            // After the base handling, the StartOae command raises its property change so its
            // availability is re-read for the new connection status.
            m_oaePageViewModel.CommandViewModels[CommandEnum.StartOae].RaisePropertyChanged();
        }

        protected override void NavigateToCurrentMeasurement()
        {
            // Navigation always targets the page for the collection's current session view model.
            MainWindow.Navigator.NavigateToPageForViewModel(PatientViewModel.SessionCollectionViewModel.CurrentSessionViewModel);
        }
    }
}
