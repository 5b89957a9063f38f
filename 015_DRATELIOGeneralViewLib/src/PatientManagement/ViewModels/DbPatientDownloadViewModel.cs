/*
 * Lets the user review patients read from a device and then writes their sessions into the module
 * database. GetPatientsAsync keeps only device patients that have measurement data and wraps each
 * one in a view model. It then polls IsVisible until the view closes, after which it either
 * returns null on cancel or builds TransferablePatientViewModels on a worker thread.
 * PutPatientsAsync takes those patients and saves each session through SaveSessionsAsync, handling
 * patients selected in the database before the others. Tracking events record counts at cancel,
 * start and each save, and m_warningDisplayed links the session-change warning to the detail of
 * the cancel event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.Tracking.Wpf;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;
using DRATELIO.DataManagement;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.GuiViewModels.Interface;

namespace DRATELIO.GeneralViewLib.PatientManagement.ViewModels
{
    /// <summary>
    /// Serves as the download-side IPatientStorage: GetPatientsAsync supplies patients from the
    /// device, and PutPatientsAsync stores them in m_database.
    /// </summary>
    public class DbPatientDownloadViewModel : PatientTransferViewModel, IPatientStorage
    {
        /// <summary>
        /// Supplies the preview generator to each device patient view model and is passed on to
        /// every TransferablePatientViewModel.
        /// </summary>
        protected readonly IPrintContext m_printContext;

        /// <summary>
        /// Its Name is read without a null check in the tracking events of GetPatientsAsync, so it
        /// is expected to be set before that method reaches them.
        /// </summary>
        private IDevicePatientSource m_devicePatientSource;
        /// <summary>
        /// Holds only the device patients that have measurement data, and is emptied again at the
        /// end of every GetPatientsAsync run.
        /// </summary>
        public ObservableCollection<FullDevicePatientViewModel> DevicePatientViewModels { get; } = new ObservableCollection<FullDevicePatientViewModel>();

        /// <summary>
        /// Counts every device patient passed in, including those skipped for lacking measurements.
        /// </summary>
        private int m_devicePatientCount;
        /// <summary>
        /// Keeps the data-loss warning to at most one showing per GetPatientsAsync run, and selects
        /// the detailed cancel tracking event.
        /// </summary>
        private bool m_warningDisplayed;


        public DbPatientDownloadViewModel(IModuleDatabase database, IDialogService dialogService, IPrintContext printContext)
            : base(database, dialogService)
        {
            m_printContext = printContext;

            // The count text reads DevicePatientViewModels, so any add, remove or clear must
            // refresh it.
            DevicePatientViewModels.CollectionChanged += (s, e) => OnPropertyChanged(nameof(LocalizedDevicePatientCount));
        }

        public override string Title => LanguageReader.Instance.GetString(StringIDEnum.IDS_MASSAGE_Download);
        public IDevicePatientSource DevicePatientSource
        {
            get => m_devicePatientSource;
            set
            {
                m_devicePatientSource = value;
                // The title is built from the source name, so a new source changes it.
                OnPropertyChanged(nameof(LocalizedDeviceTitle));
            }
        }
        public int DevicePatientCount
        {
            get => m_devicePatientCount;
            private set
            {
                // Equal values return early, so repeated increments to the same value raise no
                // notifications.
                if (value == m_devicePatientCount)
                    return;

                m_devicePatientCount = value;
                OnPropertyChanged(nameof(DevicePatientCount));
                OnPropertyChanged(nameof(LocalizedDevicePatientCount));
            }
        }

        /// <summary>
        /// With no source the ?. yields null, which string concatenation treats as empty, so the
        /// title starts with a space.
        /// </summary>
        public string LocalizedDeviceTitle => DevicePatientSource?.Name + " " + LanguageReader.Instance.GetString(StringIDEnum.IDS_MASSAGE_DataBase);
        /// <summary>
        /// Example: 5 device patients, 3 kept, 2 of them still having sessions gives "(2/5)".
        /// </summary>
        public virtual string LocalizedDevicePatientCount => string.Format("({0}/{1})", DevicePatientViewModels.Count(p => p.HasSessions), DevicePatientCount);

        /// <summary>
        /// The destination counts as responding exactly when the database reports a connection.
        /// </summary>
        public override Task<bool> CheckForDestinationResponse() => Task.FromResult(m_database.IsConnected);

        public async Task<IEnumerable<TransferablePatientViewModel>> GetPatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
        {
            // Materialized once because the patients are enumerated again for Count and the
            // tracking joins after the await.
            var allDevicePatients = devicePatients.ToList();

            IsVisible = true;
            IsModified = false;
            m_warningDisplayed = false;
            DevicePatientViewModels.Clear();
            DevicePatientCount = 0;

            foreach (IDevicePatient devicePatient in allDevicePatients)
            {
                // Incremented before the filter, so the denominator of LocalizedDevicePatientCount
                // includes skipped patients.
                ++DevicePatientCount;

                // Patients with no test data holding IMeasurements get no view model and later
                // count as "Empty" in tracking.
                if(!devicePatient.TestDataList.Any(t => t.HasData<IMeasurements>()))
                    continue;

                var devicePatientViewModel = CreateDevicePatientViewModel(devicePatient);
                DevicePatientViewModels.Add(devicePatientViewModel);
                devicePatientViewModel.PropertyChanged += (s, e) =>
                {
                    if (nameof(devicePatientViewModel.HasSessions) == e.PropertyName)
                    {
                        OnPropertyChanged(nameof(LocalizedDevicePatientCount));
                    }
                };
                // The first SessionCount change, such as a session removed by the user, shows the
                // warning with only an OK button, so its result is ignored.
                devicePatientViewModel.DeviceSessionCollectionViewModel.PropertyChanged += (s, e) =>
                {
                    if (nameof(devicePatientViewModel.DeviceSessionCollectionViewModel.SessionCount) == e.PropertyName)
                    {
                        if (!m_warningDisplayed)
                        {
                            AcceptPotentialDataLoss(false);
                            m_warningDisplayed = true;
                        }
                    }
                };
            }

            UpdateIsModified();
            // Forces WPF to re-query CanExecute so commands reflect the newly filled list.
            CommandManager.InvalidateRequerySuggested();

            // Reset here so that only a cancel made while the view is open during this call is
            // seen below.
            m_canceled = false;
            IsClosingAsync = false;
            // Polls every 16 ms until the view is closed; awaiting keeps the UI thread responsive
            // meanwhile.
            while (IsVisible)
                await Task.Delay(16);

            if (m_canceled)
            {
                // The detailed event is sent only after sessions were changed. SessionsDeleted
                // pairs device and kept patients by (UniqueId, FirstName, LastName) and lists
                // TestDataList.Count minus the remaining SessionCount, joined with "|".
                if (m_warningDisplayed)
                {
                    Tracker.Instance.TrackEvent("DOWNLOAD", "Patients", "Patient download was canceled.", -1, false,
                        new List<Tuple<string, string>> { new Tuple<string, string>("Source", DevicePatientSource.Name),
                                           new Tuple<string, string>("Emptied", DevicePatientViewModels.Count(p => p.DeviceSessionCollectionViewModel.SessionCount == 0).ToString()),
                                           new Tuple<string, string>("SessionsDeleted", string.Join("|", allDevicePatients.Join(DevicePatientViewModels, p1 => (p1.UniqueId, p1.FirstName, p1.LastName), p2 => (p2.UniqueId, p2.FirstName, p2.LastName), (p1, p2) => (p1.TestDataList.Count - p2.DeviceSessionCollectionViewModel.SessionCount).ToString()))),
                                           new Tuple<string, string>("Empty", (allDevicePatients.Count - DevicePatientViewModels.Count).ToString()) });
                }
                else
                {
                    Tracker.Instance.TrackEvent("DOWNLOAD", "Patients", "Patient download was canceled.");
                }
                DevicePatientViewModels.Clear();
                // A null result tells the caller the download was canceled.
                return null;
            }

            m_dialogService.ShowProcessingIndicator(this);
            m_dialogService.ShowProgressValue(this, 0.0);

            // Cached data and garbage are released before the new view models are built.
            m_database.ClearCache();
            GC.Collect();

            // Building runs off the UI thread. The continuation runs on the captured
            // synchronization context so it can clear the bound collection and hide the indicator;
            // t.Result rethrows a fault wrapped in an AggregateException.
            return await Task.Run(() =>
            {
                var transferablePatientViewModels = new List<TransferablePatientViewModel>();
                int count = 0;
                // With zero patients the loop body never runs, so no division by zero occurs.
                int totalCount = DevicePatientViewModels.Count;

                foreach (FullDevicePatientViewModel devicePatientViewModel in DevicePatientViewModels)
                {
                    TransferablePatientViewModel patientViewModel = CreateTransferablePatientViewModel(devicePatientViewModel);
                    // Null results from the factory are dropped, so the returned list can be
                    // shorter than DevicePatientViewModels.
                    if(patientViewModel != null)
                        transferablePatientViewModels.Add(patientViewModel);

                    // Example: the second of four patients reports 2 / 4.0 = 0.5.
                    progress?.Report(++count / (double)totalCount);
                }

                // Created and Updated split patients that still have sessions by IsNew, Emptied
                // counts patients left with none, and Empty counts device patients that produced
                // no transferable patient.
                Tracker.Instance.TrackEvent("DOWNLOAD", "Patients", "Patient download was started.",
                    DevicePatientViewModels.Count, false,
                    new List<Tuple<string, string>> { new Tuple<string, string>("Source", DevicePatientSource.Name),
                                           new Tuple<string, string>("Created", transferablePatientViewModels.Count(p => p.IsNew && p.SessionCollectionViewModel.SessionCount > 0).ToString()),
                                           new Tuple<string, string>("Updated", transferablePatientViewModels.Count(p => !p.IsNew && p.SessionCollectionViewModel.SessionCount > 0).ToString()),
                                           new Tuple<string, string>("SessionsTransferred", string.Join("|", transferablePatientViewModels.Where(p => p.SessionCollectionViewModel.SessionCount > 0).Select(p => p.SessionCollectionViewModel.SessionCount.ToString()))),
                                           new Tuple<string, string>("Emptied", (transferablePatientViewModels.Count(p => p.SessionCollectionViewModel.SessionCount == 0)).ToString()),
                                           new Tuple<string, string>("SessionsDeleted", string.Join("|", allDevicePatients.Join(transferablePatientViewModels, p1 => (p1.UniqueId, p1.FirstName, p1.LastName), p2 => (p2.UniqueId, p2.FirstName, p2.LastName), (p1, p2) => (p1.TestDataList.Count - p2.SessionCollectionViewModel.SessionCount).ToString()))),
                                           new Tuple<string, string>("Empty", (allDevicePatients.Count - transferablePatientViewModels.Count()).ToString()) });

                return transferablePatientViewModels;
            })
            .ContinueWith(t =>
            {
                DevicePatientViewModels.Clear();
                m_dialogService.HideProcessingIndicator(this, 100);
                return t.Result;
            }, TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Override hook; by default the view counts as modified whenever at least one patient was
        /// kept.
        /// </summary>
        protected virtual void UpdateIsModified() => IsModified = DevicePatientViewModels.Count > 0;

        /// <summary>
        /// Each patient gets its own DbPatientBrowserViewModel. The handler makes opening one
        /// browser close the others, so at most one stays open.
        /// </summary>
        protected virtual FullDevicePatientViewModel CreateDevicePatientViewModel(IDevicePatient devicePatient)
        {
            var devicePatientViewModel = new AssignableDevicePatientViewModel(
                devicePatient,
                new DbPatientBrowserViewModel(m_database), m_printContext.PreviewGenerator);

            devicePatientViewModel.PatientBrowserViewModel.PropertyChanged += (s, e) =>
            {
                if (nameof(devicePatientViewModel.PatientBrowserViewModel.IsVisible) == e.PropertyName)
                {
                    if (devicePatientViewModel.PatientBrowserViewModel.IsVisible)
                    {
                        DevicePatientViewModels.Except(devicePatientViewModel.ToEnumerable()).OfType<AssignableDevicePatientViewModel>().ForEach(p => p.PatientBrowserViewModel.IsVisible = false);
                    }
                }
            };

            return devicePatientViewModel;
        }
        /// <summary>
        /// Override hook for the transferable wrapper; GetPatientsAsync skips a null result.
        /// </summary>
        protected virtual TransferablePatientViewModel CreateTransferablePatientViewModel(FullDevicePatientViewModel devicePatientViewModel) => new TransferablePatientViewModel(devicePatientViewModel, m_database, m_printContext);

        public async Task<bool> PutPatientsAsync(IEnumerable<PatientViewModel> patients, IProgress<double?> progress = null)
        {
            // Precondition: writing into a read-only database is refused before any save starts.
            if (m_database.IsReadOnly)
                throw new InvalidOperationException("database must not be read-only");

            bool result = true;

            int count = 0;
            var patientViewModels = patients.ToList();
            // Progress is counted per session, not per patient. Example: patients with 2, 1 and 3
            // sessions give 6, and each save report adds 1/6; the reported value itself is
            // ignored.
            double totalCount = patientViewModels.Sum(p => p.SessionCollectionViewModel.SessionCount);
            var totalProgress = new Progress<double?>(fraction => progress?.Report(++count / totalCount));

            // Patients selected in the database are saved first and with logging enabled.
            foreach (PatientViewModel selectedPatient in patientViewModels.Where(p => m_database.IsPatientSelected(p.Model)))
            {
                result &= await SaveSessionsAsync(selectedPatient, true, totalProgress);
            }

            // The remaining patients are saved without logging, then released and the cache and GC
            // cleared after each one to limit memory use.
            foreach (PatientViewModel patient in patientViewModels.Where(p => !m_database.IsPatientSelected(p.Model)))
            {
                result &= await SaveSessionsAsync(patient, false, totalProgress);
                patient.Release();
                m_database.ClearCache();
                GC.Collect();
            }

            return result;
        }
        private async Task<bool> SaveSessionsAsync(PatientViewModel patient, bool logging, IProgress<double?> progress = null)
        {
            bool result = true;

            // Only DeviceSessionViewModel entries are saved, in reverse of their collection order.
            foreach (DeviceSessionViewModel sessionViewModel in patient.SessionCollectionViewModel.SessionViewModels.OfType<DeviceSessionViewModel>().Reverse())
            {
                try
                {
                    // A save counts as a success only when SaveAsync returns a positive value, and
                    // &= keeps the result false once any save fails.
                    result &= await sessionViewModel.SaveAsync(patient, "DRATELIO " + ApplicationInfo.FriendlyName, logging) > 0;

                    Tracker.Instance.TrackEvent("SAVE", "Session",
                        "Session was saved.", null, false, sessionViewModel.TrackedProperties.ToList());

                    sessionViewModel.TrackedMeasurementProperties.ForEach(x => Tracker.Instance.TrackEvent(
                        "SAVE", "Measurement",
                        "Measurement was saved.", null, true, x.ToList()));

                    // A null report is enough because the receiving Progress handler only counts
                    // calls.
                    progress?.Report(null);
                }
                catch (OutOfMemoryException e)
                {
                    await DialogHandler.PromptUserAndLogErrorAsync(this, ErrorEnum.SessionSaveFailed, e, "Aborting download.");
                    // Out of memory ends this patient's remaining sessions at once and returns
                    // false.
                    return false;
                }
                catch (System.Windows.Markup.XamlParseException e) when (e.InnerException is System.Runtime.InteropServices.COMException)
                {
                    await DialogHandler.PromptUserAndLogErrorAsync(this, ErrorEnum.SessionSaveFailed, e, "Aborting download.");
                    // A XAML parse error wrapping a COM exception is treated like out of memory
                    // and stops this patient.
                    return false;
                }
                catch (Exception e)
                {
                    // Any other error marks failure but continues with the next session.
                    result = false;
                    await DialogHandler.PromptUserAndLogErrorAsync(this, ErrorEnum.DataFormatError, e, "Failed to save session.");
                }
            }

            return result;
        }
        /// <summary>
        /// Only a Yes answer counts as acceptance. With canCancel false only OK is offered, so the
        /// result is then false.
        /// </summary>
        private bool AcceptPotentialDataLoss(bool canCancel = true) => PromptResponse.Yes == m_dialogService.ShowMessage(
                LanguageReader.Instance.GetString(StringIDEnum.IDMS_SHARING_DATA_CHANGE_DESC),
                LanguageReader.Instance.GetString(StringIDEnum.IDMS_SHARING_DATA_CHANGE_TITLE),
                canCancel ? PromptButtons.YesNoCancel : PromptButtons.OK,
                PromptImage.Warning);
        /// <summary>
        /// Reports insufficient capacity with the database name filled into the localized text.
        /// </summary>
        protected override void ShowCannotTransferMessage()
        {
            m_dialogService.ShowMessage(
                            LanguageReader.Instance.GetString(StringIDEnum.IDS_MASSAGE_WorkSpaceInsufficient),
                            string.Format(LanguageReader.Instance.GetString(StringIDEnum.IDS_MASSAGE_Capacity), m_database.GetName()),
                            PromptButtons.OK,
                            PromptImage.Error);
        }
        public override MessageBoxResult PromptToClose(bool canCancel = true)
        {
            // When the view is hidden or holds no patients, No is returned without asking the
            // user.
            if (!IsVisible || !DevicePatientViewModels.Any())
                return MessageBoxResult.No;

            return base.PromptToClose(canCancel);
        }
    }
}
