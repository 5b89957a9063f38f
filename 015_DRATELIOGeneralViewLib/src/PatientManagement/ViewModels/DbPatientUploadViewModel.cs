/*
 * Lets the user pick database patients to upload to a device and hands that choice back as device
 * patients. PutDevicePatientsAsync stores the device's current patients, and
 * GetDevicePatientsAsync shows the dialog and waits until it is hidden. It then returns the edited
 * list, or null if the dialog was canceled. Meanwhile, search text and sort order drive chunked
 * background queries that fill FilteredPatients under a shared lock. The add, remove and sort
 * commands move patients between the two lists, set IsModified and keep the capacity flag current.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Data;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Tracking.Wpf;
using DRATELIO.DataManagement.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.GeneralViewLib.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GeneralViewLib.PatientManagement.ViewModels
{
    /// <summary>
    /// Interaction logic for database patient upload.
    /// </summary>
    public class DbPatientUploadViewModel : PatientTransferViewModel, IDevicePatientSource, IDevicePatientDestination
    {
        /// <summary>
        /// Bound into every MatchedPatientViewModel built in UpdateFilteredPatients, so each search
        /// result can add itself to SelectedDevicePatients.
        /// </summary>
        protected readonly ICommand m_addPatientCommand;
        /// <summary>
        /// Attached to every wrapped device patient in PutDevicePatientsAsync; it asks before
        /// removing unless that can be skipped.
        /// </summary>
        private readonly ICommand m_deletePatientCommand;

        // The expression which provides last name sorting.
        private Expression<Func<IPatient, object>> SortByNameExpression { get; } = p => p.LastName;

        // The expression which provides sorting by date instead.
        private Expression<Func<IPatient, object>> SortByDateExpression { get; } = p => p.UpdateDate;

        /// <summary>
        /// Assigned directly, bypassing the setter, when the dialog closes; that makes the next
        /// SearchTerm = string.Empty a change that triggers a fresh load.
        /// </summary>
        private string m_searchTerm;

        // If SearchTerm changes, the pagination offset resets to 0.
        private int m_skipCount;
        /// <summary>
        /// Set once a query reports a total count below m_chunkSize; while true,
        /// AddFilteredPatientsChunk does nothing.
        /// </summary>
        private bool m_searchCompleted;

        // SortsByName is either `true` (sort by name) or `false` (sort by date).
        private bool m_sortByName = true;

        // The max. amount of the patients we add at a time.
        private readonly int m_chunkSize = 100;

        // The amount of patients we aim for when searching based on `SearchTerm`.
        private int m_filteredPatientCount = -1;
        /// <summary>
        /// Total count from the last unfiltered query; used as the denominator in
        /// LocalizedPatientCount.
        /// </summary>
        private int m_patientCount;

        // Indicates whether the device's patient capacity is reached.
        private bool m_maxCapacityReached;

        /// <summary>
        /// The cancellation source which is triggered when `SearchTerm` got changed while a chunk is loaded.
        /// </summary>
        private System.Threading.CancellationTokenSource m_cancellationTokenSource;

        // Guards access to `FilteredPatients` from the UI thread and the background loading.
        private readonly object m_filteredPatientsLock = new object();

        /// <summary>
        /// Patients that are available to add to device.
        /// </summary>
        public ObservableCollection<MatchedPatientViewModel> FilteredPatients { get; } = new ObservableCollection<MatchedPatientViewModel>();

        /// <summary>
        /// Provides a button to switch to the device patient list.
        /// </summary>
        public ICommand SwitchPatientCommand { get; protected set; } = NullCommand.Instance;

        /// <summary>
        /// Patients the device has and that we want to upload upon Confirm.
        /// </summary>
        public ObservableCollection<LeanDevicePatientViewModel> SelectedDevicePatients { get; } = new ObservableCollection<LeanDevicePatientViewModel>();

        // The destination the patients are uploaded to.
        private IDevicePatientDestination m_devicePatientDestination;

        /// <summary>Database Patients</summary>
        public DbPatientUploadViewModel(IModuleDatabase database, IDialogService dialogService)
            : base(database, dialogService)
        {
            // Is invoked when a patient shall be removed from device patients list.
            ICommand removePatientCommand = new ParameterCommand<LeanDevicePatientViewModel>(
               p =>
               {
                   // Runs without a prompt; the callers that need confirmation ask before invoking
                   // this command.
                   SelectedDevicePatients.Remove(p);

                   MatchedPatientViewModel item;
                   lock (m_filteredPatientsLock)
                   {
                       // Reads FilteredPatients under the same lock the background loader uses,
                       // since results may be added concurrently.
                       item = FilteredPatients.FirstOrDefault(i => i.UniqueId == p.UniqueId);
                   }
                   if (item != null)
                   {
                       // Re-enables the matching search result so the removed patient can be added
                       // again; if the current results don't contain it, nothing changes.
                       item.IsEnabled = true;
                   }
               }, TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_YESNOWINDOW_CANCEL));

            // Is invoked by clicking the trash can on patients on device.
            m_deletePatientCommand = new ParameterCommand<LeanDevicePatientViewModel>(
                p =>
            {
                // The data-loss prompt is only needed for the first change to a destination that
                // can't add or remove individually; once IsModified is true, the user has already
                // accepted.
                if (IsModified || SupportsAddOrRemove || AcceptPotentialDataLoss())
                {
                    removePatientCommand.Execute(p);

                    IsModified = true;
                }
            }, TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_REMOVE));

            // Triggered by the button in the search suggestions.
            m_addPatientCommand = new ParameterCommand<PatientViewModel>(p => !IsMaxCapacityReached, p =>
            {
                // An empty device list has nothing to lose, so adding the first patient skips the
                // prompt too.
                if (IsModified || SupportsAddOrRemove || !SelectedDevicePatients.Any() || AcceptPotentialDataLoss())
                {
                    // The Id is dropped when the destination doesn't support IDs, so an
                    // unsupported value is never sent.
                    SelectedDevicePatients.Add(new LeanDevicePatientViewModel(
                            SupportsId ? p.Id : string.Empty,
                            p.FirstName,
                            p.LastName,
                            p.DateOfBirth,
                            p.UniqueId,
                            removePatientCommand));

                    IsModified = true;
                    // Disables the search result so the same patient can't be added twice.
                    p.IsEnabled = false;
                }
            }, TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.Common_Add));

            // Only executable while device patients exist; sorting goes through the same data-loss
            // check as other edits.
            SortDevicePatientsCommand = new SimpleCommand(() => SelectedDevicePatients.Any(), () =>
            {
                if (IsModified || SupportsAddOrRemove || AcceptPotentialDataLoss())
                {
                    SortDevicePatients();
                }
            }, TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_FILTERBYNAME));

            // Lets WPF bindings read FilteredPatients while the background continuation adds to
            // it, as long as both sides take m_filteredPatientsLock.
            BindingOperations.EnableCollectionSynchronization(FilteredPatients, m_filteredPatientsLock);
        }

        /// <summary>Gets a value indicating whether this instance supports filtering.</summary>
        /// <value><c>true</c> if filtering supported; otherwise, <c>false</c>.</value>
        public virtual bool SupportsFiltering => true;

        /// <summary>
        /// Hint text shown in the search box.
        /// </summary>
        public string LocalizedSearchHint => TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_PATIENT_SEARCH);

        /// <summary>Gets or sets the search term.</summary>
        /// <value>The search term.</value>
        public string SearchTerm
        {
            get { return m_searchTerm; }
            set
            {
                // Only a real change resets paging and reloads, so setting the same value again
                // doesn't restart the search.
                if (value != m_searchTerm)
                {
                    // Paging starts over; with skip count 0, UpdateFilteredPatients cancels the
                    // running load and clears the old results first.
                    m_skipCount = 0;
                    m_searchCompleted = false;
                    m_searchTerm = value;
                    OnPropertyChanged(nameof(SearchTerm));
                    UpdateFilteredPatients();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the patients are sorted by name instead of by date.
        /// </summary>
        public bool SortsByName
        {
            get { return m_sortByName; }
            set
            {
                // Same reset as SearchTerm: sort order changes restart paging from the first
                // chunk.
                if (value == m_sortByName) return;

                m_skipCount = 0;
                m_searchCompleted = false;
                m_sortByName = value;
                OnPropertyChanged(nameof(SortsByName));

                UpdateFilteredPatients();
            }
        }

        /// <summary>
        /// Tooltip for the sort-by-name toggle.
        /// </summary>
        public string LocalizedSortByNameToolTip => TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_FILTERBYNAME);

        /// <summary>
        /// Tooltip for the sort-by-date toggle.
        /// </summary>
        public string LocalizedSortByDateToolTip => TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_FILTERBYDATE);

        /// <summary>Gets the amount of the patients currently in the DB.</summary>
        /// <value>The count.</value>
        public virtual int PatientCount
        {
            get { return m_patientCount; }
            private set
            {
                // LocalizedPatientCount is derived from this value, so both notifications are
                // raised together.
                if (value != m_patientCount)
                {
                    m_patientCount = value;
                    OnPropertyChanged(nameof(PatientCount));
                    OnPropertyChanged(nameof(LocalizedPatientCount));
                }
            }
        }

        /// <summary>Gets the amount of the filtered patients currently in the DB.</summary>
        /// <value>The count.</value>
        public virtual int FilteredPatientCount
        {
            get { return m_filteredPatientCount; }
            private set
            {
                // -1 marks "no filter active"; LocalizedPatientCount switches format on that
                // value.
                if (value != m_filteredPatientCount)
                {
                    m_filteredPatientCount = value;
                    OnPropertyChanged(nameof(FilteredPatientCount));
                    OnPropertyChanged(nameof(LocalizedPatientCount));
                }
            }
        }

        /// <summary>
        /// Dialog title taken from the translation table.
        /// </summary>
        public override string Title => TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_PATIENT_UPLOAD);

        /// <summary>
        /// Set by PutDevicePatientsAsync; GetDevicePatientsAsync copies it into
        /// SelectedDevicePatients, and TrackedProperties counts it.
        /// </summary>
        public IEnumerable<LeanDevicePatientViewModel> InitialDevicePatients { get; private set; }

        public IDevicePatientDestination DevicePatientDestination
        {
            get { return m_devicePatientDestination; }
            set
            {
                // Every property below is derived from the destination, so each one is re-notified
                // when it is replaced.
                m_devicePatientDestination = value;
                OnPropertyChanged(nameof(Name));
                OnPropertyChanged(nameof(MaxCapacity));
                OnPropertyChanged(nameof(IsMaxCapacityReached));
                OnPropertyChanged(nameof(SupportsAddOrRemove));
                OnPropertyChanged(nameof(LocalizedDeviceTitle));
                OnPropertyChanged(nameof(LocalizedDevicePatientCount));
            }
        }

        public string Name => DevicePatientDestination?.Name;

        /// <summary>
        /// 0 when no destination is set.
        /// </summary>
        public int MaxCapacity => DevicePatientDestination?.MaxCapacity ?? 0;

        /// <summary>
        /// Decides in the add command whether a patient's Id is carried over.
        /// </summary>
        public bool SupportsId => DevicePatientDestination?.SupportsId ?? false;

        public bool IsMaxCapacityReached
        {
            get => m_maxCapacityReached;
            private set
            {
                // Notifies only on an actual change; the add command's can-execute reads this
                // value.
                if (value == m_maxCapacityReached) return;

                m_maxCapacityReached = value;
                OnPropertyChanged(nameof(IsMaxCapacityReached));
            }
        }

        /// <summary>
        /// Destinations implementing IDevicePatientStorage skip the data-loss prompts in the
        /// commands and the move handler.
        /// </summary>
        public bool SupportsAddOrRemove => DevicePatientDestination is IDevicePatientStorage;

        /// <summary>
        /// Created in the constructor; it sorts the device patient list with PatientComparer.
        /// </summary>
        public ICommand SortDevicePatientsCommand { get; }

        /// <summary>Gets the title of the loaded database.</summary>
        /// <value>The title.</value>
        public virtual string LocalizedDatabaseTitle => m_database.GetName() + " " + TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_PATIENTDATA);

        /// <summary>Gets the overall patient count and the filtered amount if `SearchTerm` is set.</summary>
        public virtual string LocalizedPatientCount => -1 == FilteredPatientCount ? $"({PatientCount})" : $"({FilteredPatientCount}/{PatientCount})";

        /// <summary>
        /// Device name followed by the translated "manage patients" label.
        /// </summary>
        public string LocalizedDeviceTitle => Name + " " + TranslationLib.LanguageReader.Instance.GetString(StringIDEnum.str_ID_MEMORY_PATIENTS_MANAGE);

        /// <summary>
        /// Example: 3 selected on a device holding 10 gives "(3/10)"; refreshed from
        /// UpdateMaxCapacity.
        /// </summary>
        public string LocalizedDevicePatientCount => $"({SelectedDevicePatients.Count}/{MaxCapacity})";

        /// <summary>
        /// Key/value pairs attached to tracking events; evaluated lazily each time it is
        /// enumerated.
        /// </summary>
        private IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                yield return new Tuple<string, string>("Destination", DevicePatientDestination.Name);
                
                // Patients whose IsOnDevice is false count as newly added.
                yield return new Tuple<string, string>("Added",
                    SelectedDevicePatients.Count(p => !p.IsOnDevice).ToString());

                // Example: 10 initial patients, 7 still present on the device, gives "3" deleted.
                yield return new Tuple<string, string>("Deleted",
                    (InitialDevicePatients.Count() - SelectedDevicePatients.Count(p => p.IsOnDevice)).ToString());

                yield return new Tuple<string, string>("Moved", SelectedDevicePatients.Count(p => p.WasMoved).ToString());
            }
        }

        /// <summary>
        /// Forwards the response check to the destination.
        /// </summary>
        public override Task<bool> CheckForDestinationResponse() => DevicePatientDestination.CheckForResponse();
        
        /// <summary>
        /// Minimal IDevicePatient carrying only identity and demographics; TestDataList is always
        /// empty because this dialog never supplies measurements.
        /// </summary>
        class DevicePatient : IDevicePatient
        {
            public IReadOnlyList<Common.TestData.Interface.ITestData> TestDataList { get; } = new Common.TestData.Interface.ITestData[0];

            public DevicePatient(DateTime birthDate, string id, string firstName, string lastName, Guid uniqueId)
            {
                BirthDate = birthDate;
                Id = id;
                FirstName = firstName;
                LastName = lastName;
                UniqueId = uniqueId;
            }
            
            public DateTime BirthDate { get; }
            public string Id { get; }
            public string FirstName { get; }
            public string LastName { get; }
            public Guid UniqueId { get; }
        }

        /// <summary>
        /// Loads the next chunk of filtered patients.
        /// </summary>
        public void AddFilteredPatientsChunk()
        {
            // Stops further paging once the last query showed fewer results than a full chunk.
            if (m_searchCompleted) return;

            // Example: after the first chunk, the skip count goes 0 → 100, so the next query
            // starts at the 101st patient.
            m_skipCount += m_chunkSize;
            UpdateFilteredPatients();
        }

        protected virtual void UpdateFilteredPatients()
        {
            // Skip count 0 means a new search, not another page. The load still running is
            // canceled and the list cleared; later chunk loads share the new token, so the next
            // reset cancels them as well.
            if (0 == m_skipCount)
            {
                m_cancellationTokenSource?.Cancel();
                m_cancellationTokenSource?.Dispose();
                m_cancellationTokenSource = new System.Threading.CancellationTokenSource();

                lock (m_filteredPatientsLock)
                {
                    // Cleared under the lock so it can't interleave with a background add.
                    FilteredPatients.Clear();
                }
            }

            // Captured now, so a later reset that replaces the source still cancels this load
            // through the old token.
            var cancellationToken = m_cancellationTokenSource.Token;

            // Decides in the final continuation whether the result updates the filtered count or
            // the total count.
            bool filtering = !string.IsNullOrEmpty(m_searchTerm);

            // We use a local var here to avoid race conditions.
            var searchTerm = m_searchTerm;
            // Snapshotted with the search term, so the background query uses the values current at
            // call time.
            var skipCount = m_skipCount;

            Task.Run(() =>
                {
                    int totalCount;
                    // Queries one chunk, sorted by last name or update date. The direction flag is
                    // the SortsByName value, and totalCount comes back through the out parameter.
                    var foundPatients = m_database.Find<IPatient>(searchTerm, skipCount, m_chunkSize,
                        out totalCount, SortsByName
                            ? SortByNameExpression
                            : SortByDateExpression, SortsByName, false);

                    // Passes both the found patients and the total count to the continuation.
                    return Tuple.Create(foundPatients, totalCount);
                }, cancellationToken)
                .ContinueWith(t =>
                    {
                        // Only patients for which MatchesSearchTerm returns true for the captured
                        // term are added.
                        foreach(var patient in t.Result.Item1.Where(p => p.MatchesSearchTerm(searchTerm)))
                        {
                            lock (m_filteredPatientsLock)
                            {
                                // Checked per patient inside the lock, so a reset that cleared the
                                // list stops this stale load from adding anything more.
                                if (cancellationToken.IsCancellationRequested) return t.Result.Item2;

                                // A result starts disabled if the patient is already in
                                // SelectedDevicePatients, matched by UniqueId.
                                FilteredPatients.Add(new MatchedPatientViewModel(patient, m_database, m_addPatientCommand, searchTerm)
                                {
                                    IsEnabled = SelectedDevicePatients.All(devicePatient => devicePatient.UniqueId != patient.UniqueId),
                                });
                            }
                        }

                        // In case of a loaded batch doesn't contain any patients i.e. all have been deleted meanwhile.
                        m_searchCompleted = t.Result.Item2 < m_chunkSize;

                        // The total count is handed on to the count-updating continuation.
                        return t.Result.Item2;
                    },
                    TaskContinuationOptions.OnlyOnRanToCompletion)
                .ContinueWith(t2 =>
                    {
                        // The previous continuation still completes normally after an early
                        // return, so cancellation must be checked again here.
                        if (cancellationToken.IsCancellationRequested) return;

                        // A filtered query reports the match total; an unfiltered one refreshes
                        // the overall total and sets the filter marker to -1.
                        if (filtering)
                        {
                            FilteredPatientCount = t2.Result;
                        }
                        else
                        {
                            FilteredPatientCount = -1;
                            PatientCount = t2.Result;
                        }
                    },
                    TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        /// <summary>
        /// Acts as a modal dialog. It resets its state from InitialDevicePatients, shows itself and
        /// waits until IsVisible turns false.
        /// </summary>
        public async Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(bool includeMeasurements, IProgress<double?> progress = null)
        {
            // Only patient identities are edited here, so a request for measurements is rejected.
            if (includeMeasurements) throw new InvalidOperationException("patient upload dialog does not provide measurements");

            SelectedDevicePatients.Clear();
            InitialDevicePatients.ForEach(SelectedDevicePatients.Add);
            // Setting the empty term resets paging and starts the first unfiltered load.
            SearchTerm = string.Empty;
            IsModified = false;
            UpdateMaxCapacity();

            IsVisible = true;

            // Makes WPF re-evaluate command can-execute states after the reset.
            CommandManager.InvalidateRequerySuggested();

            m_canceled = false;
            IsClosingAsync = false;

            // Subscribed only while the dialog is open, so moves and count changes are tracked
            // during editing only.
            SelectedDevicePatients.CollectionChanged += SelectedDevicePatients_CollectionChanged;
            while (IsVisible)
            {
                // Polls about every 16 ms; closing the dialog sets IsVisible to false and ends the
                // wait.
                await Task.Delay(16);
            }
            SelectedDevicePatients.CollectionChanged -= SelectedDevicePatients_CollectionChanged;

            // Stops any chunk still loading and discards its token source; the next
            // UpdateFilteredPatients call creates a new one.
            m_cancellationTokenSource?.Cancel();
            m_cancellationTokenSource?.Dispose();
            m_cancellationTokenSource = null;
            m_searchTerm = null;

            // Must run before returning, because TrackedProperties reads the final selection.
            Track();
            
            // Returns null when canceled. Otherwise each entry becomes a DevicePatient, and a
            // missing birth date becomes default(DateTime).
            return m_canceled ? null : SelectedDevicePatients
                .Select(p => new DevicePatient(p.BirthDate.GetValueOrDefault(), p.Id, p.FirstName, p.LastName, p.UniqueId));
        }

        private void UpdateMaxCapacity()
        {
            // Uses equality, not ≥. Example: with MaxCapacity 10 and 10 selected, adding is
            // disabled; with no destination, capacity 0 and an empty list also count as reached.
            IsMaxCapacityReached = MaxCapacity == SelectedDevicePatients.Count;
            OnPropertyChanged(nameof(LocalizedDevicePatientCount));
        }

        private void SelectedDevicePatients_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Moves reorder patients on a destination that may not support individual edits, so
            // they count as modifications and mark the moved entries.
            if (System.Collections.Specialized.NotifyCollectionChangedAction.Move == e.Action)
            {
                if (!IsModified 
                    && !SupportsAddOrRemove
                    && SelectedDevicePatients.Any())
                {
                    // Shown with OK only, as a warning that can't be declined; the move has
                    // already happened.
                    AcceptPotentialDataLoss(false);
                }

                IsModified = true;

                foreach (var movedEntry in e.NewItems.OfType<LeanDevicePatientViewModel>())
                {
                    // Feeds the "Moved" count in TrackedProperties.
                    movedEntry.WasMoved = true;
                }
            }
            else
            {
                // Adds, removes and resets change the count, so the capacity flag and count text
                // are refreshed.
                UpdateMaxCapacity();
            }
        }

        /// <summary>
        /// Detaches the change handler during sorting, so moves made by the sort aren't flagged as
        /// user moves or shown with the warning.
        /// </summary>
        private void SortDevicePatients()
        {
            SelectedDevicePatients.CollectionChanged -= SelectedDevicePatients_CollectionChanged;

            // ORs in the value Sort returns, so a sort can set IsModified but never clears an
            // earlier modification.
            IsModified |= SelectedDevicePatients.Sort(new PatientComparer());

            SelectedDevicePatients.CollectionChanged += SelectedDevicePatients_CollectionChanged;
        }

        private void Track()
        {
            // A canceled session carries detail properties only if something was changed.
            if (m_canceled)
            {
                if (IsModified)
                {
                    Common.Tracking.Wpf.Tracker.Instance.TrackEvent
                    (
                        "UPLOAD",
                        "Patients",
                        "Patient upload was canceled.",
                        -1,
                        false,
                        TrackedProperties.ToList());
                }
                else
                {
                    Common.Tracking.Wpf.Tracker.Instance.TrackEvent
                    (
                        "UPLOAD",
                        "Patients",
                        "Patient upload was canceled.");
                }
            }
            else
            {
                // A confirmed upload reports the number of selected patients as the event value,
                // along with the detail properties.
                Common.Tracking.Wpf.Tracker.Instance.TrackEvent
                (
                    "UPLOAD",
                    "Patients",
                    "Patient upload was started.",
                    SelectedDevicePatients.Count,
                    false,
                    TrackedProperties.ToList());
            }
        }
        /// <summary>
        /// The database side always responds.
        /// </summary>
        public Task<bool> CheckForResponse() => Task.FromResult(true);

        public Task<bool> PutDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
        {
            // Wraps each incoming device patient with the delete command. Select is deferred, so
            // the wrappers are created each time InitialDevicePatients is enumerated.
            InitialDevicePatients = devicePatients.Select(p => new LeanDevicePatientViewModel(p, m_deletePatientCommand));
            return Task.FromResult(true);
        }

        /// <summary>
        /// Returns true only for OK. With canCancel false only an OK button is offered, and the
        /// result is then not used.
        /// </summary>
        private bool AcceptPotentialDataLoss(bool canCancel = true)
            => PromptResponse.OK == m_dialogService.ShowMessage(
                   LanguageReader.Instance.GetString(StringIDEnum.str_ID_WARNING_NOT_RECOVERABLE_DATA),
                   LanguageReader.Instance.GetString(StringIDEnum.str_ID_WARNING_NOT_RECOVERABLE_DATA_ALWAYS_ACCEPT_SETTING_IS_ON),
                   canCancel ? PromptButtons.OKCancel : PromptButtons.OK,
                   PromptImage.Warning);

        /// <summary>
        /// Error message naming the destination device.
        /// </summary>
        protected override void ShowCannotTransferMessage()
            => m_dialogService.ShowMessage(LanguageReader.Instance.GetString(StringIDEnum.str_ID_PATIENT_UPLOAD_INFO_TITLE), string.Format(
                    LanguageReader.Instance.GetString(StringIDEnum.str_ID_PATIENT_UPLOAD_INFO_TYPE),
                    DevicePatientDestination?.Name),
                PromptButtons.OK, PromptImage.Error);

        /// <summary>
        /// Closing unchanged or hidden work returns No without asking; otherwise the base class
        /// decides.
        /// </summary>
        public override MessageBoxResult PromptToClose(bool canCancel = true)
        {
            if (!IsVisible || !IsModified)
            {
                return MessageBoxResult.No;
            }

            return base.PromptToClose(canCancel);
        }
    }
}
