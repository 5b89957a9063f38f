using System;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.WpfPrinting;
using DRATELIO.GuiViewModels.Commands;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Printing;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Pages
{
    /// <summary>
    /// A page that shows the selected measurement of the current patient. Without a selected
    /// measurement it shows the page's empty test data of the current device. The page is modified
    /// while the patient's new session holds unsaved measurements or the notes of the current stored
    /// session were changed; Save stores the new session and those notes.
    /// </summary>
    public abstract class MeasurementPageViewModel : BaseViewModel, IPageViewModel
    {
        protected readonly IPrintTemplateProvider m_printTemplateProvider;

        private TestDataViewModel m_currentTestDataViewModel;
        private bool m_isSavingAsync;

        protected MeasurementPageViewModel(IPrintTemplateProvider printTemplateProvider)
        {
            m_printTemplateProvider = printTemplateProvider;
        }

        public CommandViewModelCollection<CommandEnum> CommandViewModels { get; } = new CommandViewModelCollection<CommandEnum>();

        /// <summary>
        /// The view models of the measurement that is made on the current device when nothing is selected.
        /// </summary>
        public abstract TestDataViewModel NullTestDataViewModel { get; }

        public TestDataViewModel CurrentTestDataViewModel
        {
            get => m_currentTestDataViewModel;
            private set
            {
                m_currentTestDataViewModel = value;
                OnPropertyChanged(nameof(CurrentTestDataViewModel));
                OnPropertyChanged(nameof(Title));
            }
        }

        public PatientViewModel CurrentPatientViewModel { get; private set; }

        public IDeviceProperties CurrentDeviceProperties { get; private set; }

        public IInterfaceProvider CurrentInterfaceProvider { get; private set; }

        public string Title => CurrentTestDataViewModel?.LongName;

        public bool IsModified => CurrentPatientViewModel?.HasUnsavedMeasurement == true || null != ChangedStoredSessionViewModel;

        public bool IsSavingAsync
        {
            get => m_isSavingAsync;
            private set
            {
                if (value == m_isSavingAsync)
                {
                    return;
                }

                m_isSavingAsync = value;
                OnPropertyChanged(nameof(IsSavingAsync));
            }
        }

        /// <summary>
        /// The printing service of a new print preview of the current session; null without a session.
        /// </summary>
        public IPrintingService PrintingService =>
            null != m_printTemplateProvider && null != CurrentPatientViewModel?.SessionCollectionViewModel.CurrentSessionViewModel
                ? CreatePrintPreviewModel().PrintingService
                : null;

        private MeasurementViewModel SelectedMeasurementViewModel =>
            CurrentPatientViewModel?.SessionCollectionViewModel.CurrentSessionViewModel?.SelectedMeasurementViewModel;

        /// <summary>
        /// The current session when it is a stored session whose notes were changed.
        /// </summary>
        private SessionViewModel ChangedStoredSessionViewModel =>
            CurrentPatientViewModel?.SessionCollectionViewModel.CurrentSessionViewModel is SessionViewModel session && !session.IsNew && session.AreNotesModified ? session : null;

        public virtual PrintPreviewViewModel CreatePrintPreviewModel(Action closeAction = default)
            => new SessionPreviewViewModel(CurrentPatientViewModel, SettingsManager.Get<ReportSettings>(), m_printTemplateProvider, DisplayOptions.Print)
            { CloseAction = closeAction };

        /// <summary>
        /// Takes the patient whose measurements the page shows.
        /// </summary>
        public virtual void UpdateFrom(PatientViewModel patientViewModel)
        {
            CurrentPatientViewModel = patientViewModel;
            OnPropertyChanged(nameof(CurrentPatientViewModel));
        }

        /// <summary>
        /// Takes the device whose empty test data the page shows when nothing is selected.
        /// </summary>
        public void UpdateFrom(IDeviceProperties deviceProperties, IInterfaceProvider interfaceProvider)
        {
            CurrentDeviceProperties = deviceProperties;
            CurrentInterfaceProvider = interfaceProvider;
        }

        /// <summary>
        /// Shows the selected measurement, or the empty test data, and refreshes the commands.
        /// </summary>
        public virtual void MakeCurrent()
        {
            CreateCurrentTestDataViewModel(SelectedMeasurementViewModel?.Model);
            UpdateCommandViewModels(true);
        }

        public void Undo()
        {
            var sessionCollectionViewModel = CurrentPatientViewModel?.SessionCollectionViewModel;
            if (ChangedStoredSessionViewModel != null)
            {
                sessionCollectionViewModel.UndoSession(ChangedStoredSessionViewModel);
            }

            if (sessionCollectionViewModel?.MutableSessionViewModel != null)
            {
                sessionCollectionViewModel.UndoSession(sessionCollectionViewModel.MutableSessionViewModel);
            }
        }

        /// <summary>
        /// Starts saving the new session and the changed notes of the current stored session;
        /// IsSavingAsync is true until they are stored.
        /// </summary>
        public void Save() => SaveAsync().FireAndForgetSafeAsync(MessageLogger.Instance);

        public void StopCommandProcessing() => CommandViewModels.StopProcessing();

        public void RestartCommandProcessing() => CommandViewModels.RestartProccessing();

        protected virtual TestDataViewModel CreateTestDataViewModel(ITestData testData)
            => new TestDataViewModel(testData, DisplayOptions.Default, CurrentInterfaceProvider);

        protected void CreateCurrentTestDataViewModel(ITestData testData)
        {
            CurrentTestDataViewModel = null == testData ? NullTestDataViewModel : CreateTestDataViewModel(testData);
        }

        /// <summary>
        /// Lets bound buttons query their state again; resetHint tells that another measurement is shown.
        /// </summary>
        protected virtual void UpdateCommandViewModels(bool resetHint)
        {
            foreach (var commandViewModel in CommandViewModels.Values)
            {
                commandViewModel.RaisePropertyChanged();
            }
        }

        private async Task SaveAsync()
        {
            var sessionViewModels = new[] { CurrentPatientViewModel?.SessionCollectionViewModel.MutableSessionViewModel, ChangedStoredSessionViewModel }
                .Where(s => s != null).ToList();
            if (!sessionViewModels.Any() || IsSavingAsync)
            {
                return;
            }

            IsSavingAsync = true;
            try
            {
                foreach (var sessionViewModel in sessionViewModels)
                {
                    await CurrentPatientViewModel.SaveSessionAsync(sessionViewModel, "DRATELIO " + ApplicationInfo.FriendlyName);
                }
            }
            finally
            {
                IsSavingAsync = false;
                OnPropertyChanged(nameof(IsModified));
            }
        }
    }
}
