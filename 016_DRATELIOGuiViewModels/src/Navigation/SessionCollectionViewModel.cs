/*
 * Shows database sessions as a sorted, filterable list, with sessions grouped by creation date,
 * and routes incoming test data into the one new (mutable) session. Each session enters through
 * AddSessionViewModel, which subscribes to session, measurement-collection and measurement
 * property changes. Checking a measurement therefore updates CheckedMeasurementItems and enables
 * or disables further checks, up to a limit of four. Turning IsComparingTests on applies one
 * measurement-type filter to every session and hides sessions with no visible measurements;
 * turning it off clears the checks and filters. HandleNewTestData either updates a measurement of
 * the same filter type or adds a new one, creating the mutable session when needed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Threading;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.Tracking;
using DRATELIO.Common.Tracking.Wpf;
using Tracker = DRATELIO.Common.Tracking.Wpf.Tracker;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using DRATELIO.Common.TestData.Interface;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.SybeNo.Interface;

namespace DRATELIO.GuiViewModels.Navigation
{
    public class SessionCollectionViewModel : MenuItemViewModel 
    {
        /// <summary>
        /// Only the public constructor assigns this; ShowsSessionCount and SupportsSessionSaving
        /// read it, so they need an instance built through that constructor.
        /// </summary>
        protected readonly IModuleDatabase m_database;
        private readonly string m_backupFilePath;
        protected readonly IPreviewGenerator<ITestData> m_previewGenerator;
        private bool m_comparesTests;
        private MeasurementTypeEnum m_filteredMeasurementType;
        /// <summary>
        /// Once four measurements are checked, UpdateEnabledStatus disables every unchecked
        /// measurement until one is unchecked again.
        /// </summary>
        private const int m_maxCheckedTestCount = 4;

        /// <summary>
        /// New view models are inserted at index 0, but the displayed order comes only from the
        /// sort descriptions on SessionViewModels.
        /// </summary>
        protected readonly ObservableCollection<SessionViewModel> m_sessionViewModels = new ObservableCollection<SessionViewModel>();
        /// <summary>
        /// Holds measurements in the order they were checked; OnMeasurementViewModelPropertyChanged
        /// keeps it in step with each measurement's IsChecked.
        /// </summary>
        public ObservableCollection<MeasurementViewModel> CheckedMeasurementItems { get; } = new ObservableCollection<MeasurementViewModel>();

        public SessionCollectionViewModel(IModuleDatabase database, IEnumerable<ISession> sessions, string backupFilePath, IPreviewGenerator<ITestData> previewGenerator)
        {
            m_database = database ?? throw new ArgumentNullException(nameof(database));
            m_backupFilePath = backupFilePath;
            m_previewGenerator = previewGenerator;

            if (sessions != null)
            {
                // Sessions with the same CreateDate share one view model; for example, three
                // sessions with two distinct creation dates produce two view models.
                foreach (var sessionGroup in sessions.GroupBy(s => s.CreateDate))
                {
                    // A group that fails to load is reported to the user and skipped, so the
                    // remaining groups still appear.
                    try
                    {
                        AddSessionViewModel(new SessionViewModel(sessionGroup, database));
                    }
                    catch (Exception ex)
                    {
                        DialogHandler.PromptUserAndLogError(this, ErrorEnum.Error, ex, $@"Failed to load session(s) created {sessionGroup.Key}.");
                    }
                }
            }

            // Sessions flagged IsNew sort first, and within each flag value the newest CreateDate
            // comes first.
            SessionViewModels = CollectionViewSource.GetDefaultView(m_sessionViewModels);
            SessionViewModels.SortDescriptions.Add(new SortDescription(nameof(SessionViewModel.IsNew), ListSortDirection.Descending));
            SessionViewModels.SortDescriptions.Add(new SortDescription(nameof(SessionViewModel.CreateDate), ListSortDirection.Descending));
        }

        /// <summary>
        /// For derived types: no database or initial sessions, and sorting is by creation date
        /// only.
        /// </summary>
        protected SessionCollectionViewModel(IPreviewGenerator<ITestData> previewGenerator)
        {
            m_previewGenerator = previewGenerator;

            SessionViewModels = CollectionViewSource.GetDefaultView(m_sessionViewModels);
            SessionViewModels.SortDescriptions.Add(new SortDescription(nameof(SessionViewModel.CreateDate), ListSortDirection.Descending));
        }

        public ICollectionView SessionViewModels { get; }
        /// <summary>
        /// Counting goes through the view, so sessions hidden by the HidesEmptySessions filter are
        /// not counted.
        /// </summary>
        public virtual int SessionCount => SessionViewModels.OfType<SessionViewModel>().Count();

        public bool ShowsSessionCount => m_database.IsPersistent;
        public SessionViewModel CurrentSessionViewModel => SessionViewModels?.CurrentItem as SessionViewModel;
        /// <summary>
        /// The first session flagged IsNew is the one that receives incoming test data; it is null
        /// until AddNewSession creates one.
        /// </summary>
        public SessionViewModel MutableSessionViewModel => m_sessionViewModels.FirstOrDefault(s => s.IsNew);

        /// <summary>
        /// Only sessions in the view are included, and only the measurements their own measurement
        /// views expose.
        /// </summary>
        private IEnumerable<MeasurementViewModel> MeasurementViewModels => SessionViewModels.OfType<SessionViewModel>()
            .SelectMany(s => s.MeasurementViewModels.OfType<MeasurementViewModel>());

        private bool CanCheckMoreMeasurements => CheckedMeasurementItems.Count < m_maxCheckedTestCount;
        /// <summary>
        /// Union removes duplicates: with two checked measurements and the selected one among them
        /// the result is 2, and if the selected one is unchecked it is 3.
        /// </summary>
        public int ComparedMeasurementItemsCount => CheckedMeasurementItems.Union((CurrentSessionViewModel?.SelectedMeasurementViewModel).ToEnumerable()).Count();

        public bool IsComparingTests
        {
            get => m_comparesTests;
            set
            {
                // Captured before the filters change so the same session can be made current again
                // afterwards.
                var previousSessionViewModel = CurrentSessionViewModel;
                m_comparesTests = value;
                OnPropertyChanged(nameof(IsComparingTests));
                // The compared count is sent only when comparison is being switched off; when it
                // is switched on, null is passed.
                Tracker.Instance.TrackEvent("TOGGLE", nameof(IsComparingTests), "Comparing tests was (de)activated.", !IsComparingTests ? ComparedMeasurementItemsCount : new int?(), false);
                if (IsComparingTests)
                {
                    // The filter type is taken from the measurement selected before the toggle, so
                    // only measurements of that type stay visible in every session.
                    EnableMeasurementFiltering(previousSessionViewModel.SelectedMeasurementViewModel.MeasurementType);
                    HidesEmptySessions = true;
                }
                else
                {
                    // Clearing the list does not reset IsChecked on the measurements themselves.
                    CheckedMeasurementItems.Clear();
                    DisableMeasurementFiltering();
                    HidesEmptySessions = false;
                }
                // The empty-session filter has just changed, which changes which sessions are
                // counted.
                OnPropertyChanged(nameof(SessionCount));
                SelectSessionViewModel(previousSessionViewModel);
                // When comparison is switched on, the previously selected measurement becomes the
                // first checked item; when it is switched off, that measurement is unchecked.
                previousSessionViewModel?.SelectedMeasurementViewModel?.IsChecked = IsComparingTests;
            }
        }

        public bool HidesEmptySessions
        {
            // The presence of a filter is the only state behind this flag.
            get => SessionViewModels.Filter != null;
            // The predicate hides sessions whose measurement view is empty; assigning null shows
            // every session again.
            private set => SessionViewModels.Filter = value ? (Predicate<object>)(s => !((SessionViewModel)s).MeasurementViewModels.IsEmpty) : null;
        }

        public override Enum IconType => GeometryIconTypeEnum.Database;
        public string Title => LanguageReader.Instance.GetString(StringIDEnum.IDS_NAVIGATION_SESSION);
        public string LocalizedNoSessionAvailable => LanguageReader.Instance.GetString(StringIDEnum.IDS_NAVIGATION_SESSION_EMPTY);
        public bool SupportsSessionSaving => m_database.IsConnected && !m_database.IsReadOnly;

        protected Dispatcher GuiDispatcher => Application.Current.Dispatcher;

        public virtual void AddNewSession()
        {
            // Dispatcher.Invoke runs synchronously, so when this returns a valid new session is
            // already in the list, which GetOrCreateMutableSessionViewModel depends on.
            GuiDispatcher.Invoke((Action)delegate
            {
                // The new session gets the active comparison filter so it shows the same
                // measurement type as the existing sessions.
                AddSessionViewModel(new SessionViewModel(m_database, m_backupFilePath, m_previewGenerator)
                {
                    MeasurementFilter = IsComparingTests ? t => m_filteredMeasurementType == ((MeasurementViewModel) t).MeasurementType : (Predicate<object>) null
                });
            });
        }

        protected void AddSessionViewModel(SessionViewModel viewModel)
        {
            // Invalid view models are dropped silently, so callers cannot assume a mutable session
            // exists afterwards.
            if (viewModel.IsInvalid) return;
            m_sessionViewModels.Insert(0, viewModel);

            if (viewModel.IsNew)
            {
                OnPropertyChanged(nameof(MutableSessionViewModel));
            }

            // The handler forwards the captured view model rather than the event sender.
            viewModel.PropertyChanged += (sender, eventArgs) =>
            {
                OnSessionViewModelPropertyChanged(viewModel, eventArgs.PropertyName);
            };

            viewModel.MeasurementViewModels.CollectionChanged += (sender, args) =>
            {
                OnMeasurementViewModelsCollectionChanged(args);
            };

            // Only measurements already in the session are subscribed here; AddNewTestData
            // subscribes measurements added later.
            foreach (MeasurementViewModel measurementViewModel in viewModel.MeasurementViewModels.SourceCollection)
            {
                measurementViewModel.PropertyChanged += (sender, args) =>
                {
                    OnMeasurementViewModelPropertyChanged(measurementViewModel, args.PropertyName);
                };
            }
            OnPropertyChanged(nameof(SessionCount));
        }

        /// <summary>
        /// Expanding a session, or changing its selected measurement while it is expanded, makes
        /// that session the current item.
        /// </summary>
        private void OnSessionViewModelPropertyChanged(SessionViewModel viewModel, string propertyName)
        {
            if (nameof(SessionViewModel.IsExpanded) == propertyName && viewModel.IsExpanded)
            {
                SelectSessionViewModel(viewModel);
            }
            if (nameof(SessionViewModel.SelectedMeasurementViewModel) == propertyName && viewModel.IsExpanded)
            {
                SelectSessionViewModel(viewModel);
            }
        }

        /// <summary>
        /// While empty sessions are hidden, adding, removing or replacing measurements can make a
        /// session empty or non-empty, so the view is refreshed; Move and Reset are ignored and any
        /// other action throws.
        /// </summary>
        private void OnMeasurementViewModelsCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                case NotifyCollectionChangedAction.Remove:
                case NotifyCollectionChangedAction.Replace:
                    if (HidesEmptySessions)
                    {
                        SessionViewModels.Refresh();
                        OnPropertyChanged(nameof(SessionCount));
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                case NotifyCollectionChangedAction.Reset:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// IsChecked drives both membership in CheckedMeasurementItems and the enabled state of all
        /// measurements; IsSelected affects only the compared count, because that count includes
        /// the selected measurement.
        /// </summary>
        private void OnMeasurementViewModelPropertyChanged(MeasurementViewModel measurementViewModel, string propertyName)
        {
            if (nameof(MeasurementViewModel.IsChecked) == propertyName)
            {
                if (measurementViewModel.IsChecked)
                {
                    CheckedMeasurementItems.Add(measurementViewModel);
                }
                else
                {
                    CheckedMeasurementItems.Remove(measurementViewModel);
                }
                UpdateEnabledStatus();
                OnPropertyChanged(nameof(ComparedMeasurementItemsCount));
            }
            else if (nameof(MeasurementViewModel.IsSelected) == propertyName)
            {
                OnPropertyChanged(nameof(ComparedMeasurementItemsCount));
            }
        }

        private void UpdateEnabledStatus()
        {
            // The limit is read once and then applied: checked measurements always stay enabled so
            // they can be unchecked, and unchecked ones are enabled only below four.
            var canCheckMoreTests = CanCheckMoreMeasurements;
            MeasurementViewModels.ForEach(t => t.IsEnabled = canCheckMoreTests || t.IsChecked);
        }

        public bool CanAddOrReplaceTestData(ITestData testData)
        {
            return GetOrCreateMutableSessionViewModel().CanAddOrReplaceTestData(testData);
        }

        /// <summary>
        /// This may create the mutable session, so both Can… queries have that side effect.
        /// </summary>
        private SessionViewModel GetOrCreateMutableSessionViewModel()
        {
            if (MutableSessionViewModel == null)
            {
                AddNewSession();
            }
            return MutableSessionViewModel;
        }

        public bool CanUpdateTestData(ITestData testData)
        {
            return GetOrCreateMutableSessionViewModel().CanUpdateTestData(testData);
        }

        public void HandleNewTestData(ITestData testData)
        {
            if (CanUpdateTestData(testData))
            {
                UpdateNewTestData(testData);
            }
            else
            {
                AddNewTestData(testData);
            }
        }

        private void AddNewTestData(ITestData testData)
        {
            // For each distinct part, the new measurement takes the IsChecked value of an existing
            // measurement with the same filter type in the mutable session, so replaced data keeps
            // its comparison checkbox.
            foreach (var distinctTestData in testData.Distinct())
            {
                var wasChecked = MutableSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().FirstOrDefault(t =>
                        distinctTestData.GetMeasurementFilterType() == t.MeasurementFilterType)
                    ?.IsChecked;

                var newMeasurementViewModel = MutableSessionViewModel.AddTestDataToNewSession(distinctTestData);
                // Subscribing before IsChecked is set ensures that a checked new measurement is
                // added to CheckedMeasurementItems.
                newMeasurementViewModel.PropertyChanged += (sender, args) =>
                {
                    OnMeasurementViewModelPropertyChanged(newMeasurementViewModel, args.PropertyName);
                };

                newMeasurementViewModel.IsChecked = wasChecked ?? false;
                // The new measurement is enabled if it is checked or if fewer than four
                // measurements are checked.
                newMeasurementViewModel.IsEnabled = newMeasurementViewModel.IsChecked || CanCheckMoreMeasurements;

                SelectNewMeasurementViewModel(newMeasurementViewModel);
            }
        }

        private void SelectNewMeasurementViewModel(MeasurementViewModel newMeasurementViewModel)
        {
            // When session view model is filtering a specific test type (e.g. D), a new test of different
            // type (e.g. H, R or S) is not displayed in the sub-menu even though all tests or #comparing tests
            // is checked. So we disable filtering.
            if (!TrySelectNewMeasurementViewModel(newMeasurementViewModel))
            {
                if (MutableSessionViewModel.IsFiltering)
                {
                    // disable test comparison
                    IsComparingTests = false;

                    // and try again
                    TrySelectNewMeasurementViewModel(newMeasurementViewModel);
                }
            }
        }

        /// <summary>
        /// The previous selection is read before the new one is selected; the result is false when
        /// the mutable session's SelectMeasurementViewModel returns false.
        /// </summary>
        private bool TrySelectNewMeasurementViewModel(MeasurementViewModel newMeasurementViewModel)
        {
            var currentMeasurementViewModel = CurrentSessionViewModel?.SelectedMeasurementViewModel;
            if (MutableSessionViewModel.SelectMeasurementViewModel(newMeasurementViewModel))
            {
                if (currentMeasurementViewModel != null && newMeasurementViewModel != currentMeasurementViewModel)
                {
                    // when we don't deselect that item the current selection is bugged
                    currentMeasurementViewModel.IsSelected = false;
                }
                SelectSessionViewModel(MutableSessionViewModel);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each distinct part, the existing measurement with the same filter type is selected
        /// first, and then its data is updated in the mutable session.
        /// </summary>
        private void UpdateNewTestData(ITestData testData)
        {
            foreach (var distinctTestData in testData.Distinct())
            {
                var existingMeasurementViewModel = MutableSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>()
                    .FirstOrDefault(t => distinctTestData.GetMeasurementFilterType() == t.MeasurementFilterType);
                SelectNewMeasurementViewModel(existingMeasurementViewModel);
                MutableSessionViewModel.UpdateTestDataInNewSession(distinctTestData);
            }
        }

        /// <summary>
        /// If the session has no measurements, the session itself is marked selected and null is
        /// returned; null is also returned when no session can be made current.
        /// </summary>
        public MeasurementViewModel SelectFirstMeasurementViewModel(int sessionId)
        {
            var sessionViewModel = SelectSessionViewModel(sessionId);
            if (sessionViewModel != null)
            {
                if (sessionViewModel.HasMeasurements)
                {
                    return CurrentSessionViewModel.SelectFirstMeasurementViewModel();
                }
                CurrentSessionViewModel.IsSelected = true;
            }
            return null;
        }

        /// <summary>
        /// Sessions are ranked by their model's UpdateDate, and sessions without measurements are
        /// skipped; if none has measurements, the current item stays unchanged.
        /// </summary>
        public void SelectMostRecentlyUpdatedSessionViewModel()
        {
            var mostRecentlyUpdatedSessionViewModel = m_sessionViewModels
                .OrderByDescending(s => s.GetModel().UpdateDate)
                .FirstOrDefault(s => s.HasMeasurements);
            if (mostRecentlyUpdatedSessionViewModel != null)
            {
                SelectSessionViewModel(mostRecentlyUpdatedSessionViewModel);
            }
        }

        /// <summary>
        /// An unknown id falls back to the mutable session, or failing that to the first session in
        /// the sorted, filtered view; the fallback is computed even when the id matches.
        /// </summary>
        public SessionViewModel SelectSessionViewModel(int sessionId)
        {
            return SelectSessionViewModel(m_sessionViewModels.Where(x => sessionId == x.SessionId)
                .DefaultIfEmpty(MutableSessionViewModel ?? SessionViewModels.OfType<SessionViewModel>().FirstOrDefault())
                .FirstOrDefault());
        }

        public SessionViewModel SelectSessionViewModel(SessionViewModel sessionViewModel)
        {
            // MoveCurrentTo returns false for an item the view does not contain, such as a hidden
            // session, so nothing is expanded and null is returned.
            if (SessionViewModels.MoveCurrentTo(sessionViewModel))
            {
                sessionViewModel.IsExpanded = true;
                OnPropertyChanged(nameof(CurrentSessionViewModel));
                return sessionViewModel;
            }
            return null;

        }

        /// <summary>
        /// Every session gets the same type filter, and the type is stored so that AddNewSession
        /// can give later sessions the same filter.
        /// </summary>
        private void EnableMeasurementFiltering(MeasurementTypeEnum measurementType)
        {
            m_sessionViewModels.ForEach(s => s.MeasurementFilter = t => measurementType == ((MeasurementViewModel)t).MeasurementType);
            m_filteredMeasurementType = measurementType;
        }

        private void DisableMeasurementFiltering() => m_sessionViewModels.ForEach(s => s.MeasurementFilter = null);

        public async Task<int> SaveSessionAsync(SessionViewModel sessionViewModel, string sessionName, Func<Task<string>> reportGenerator)
        {
            var result = await sessionViewModel.SaveAsync(sessionName, reportGenerator);

            // If no session is flagged IsNew after saving, a fresh one is created so incoming test
            // data still has a target.
            if (MutableSessionViewModel == null)
            {
                AddNewSession();
            }
            return result;
        }

        public void UndoSession(SessionViewModel sessionViewModel)
        {
            sessionViewModel.Revert();

            // Reverting a new session can leave it empty, so while empty sessions are hidden the
            // view and the count are refreshed.
            if (sessionViewModel.IsNew && HidesEmptySessions)
            {
                SessionViewModels.Refresh();
                OnPropertyChanged(nameof(SessionCount));
            }
        }

        public void RestoreCurrentSession()
        {
            // Precondition: the mutable session exists and has no measurements; otherwise this
            // throws.
            if (MutableSessionViewModel.HasMeasurements)
            {
                throw new InvalidOperationException("session must be mutable and empty");
            }

            var buffer = File.ReadAllBytes(MutableSessionViewModel.BackupFilePath);
            // The whole backup file is read at once and split into chunks, each ending at the
            // TestDataToDataBase marker; each chunk becomes one test data item.
            var serialBuffer = new SerialBuffer<byte>(buffer);

            try
            {
                // Autosaving is off while the backup is replayed, and the finally block turns it
                // back on even if parsing or adding throws.
                MutableSessionViewModel.IsAutosaving = false;
                while (serialBuffer.HasChunksLeft)
                {
                    ITestData testData = TestDataFactory.GetFromBytes(serialBuffer.GetChunkUpTo((byte) ExpectedChunkEnding.TestDataToDataBase), MessageLogger.Instance);

                    // Each item is added synchronously on the GUI thread, so items are restored in
                    // file order.
                    GuiDispatcher.Invoke((Action) (() => AddNewTestData(testData)));
                }

                // The tracked value is the number of measurements in the mutable session after the
                // restore.
                Tracker.Instance.TrackEvent("RESTORE", "Session", 
                    "Session was restored.", MutableSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().Count(), true);
            }
            finally
            {
                MutableSessionViewModel.IsAutosaving = true;
            }
        }

        /// <summary>
        /// Each session is released before the list is cleared, so afterwards
        /// MutableSessionViewModel is null and SessionCount is zero.
        /// </summary>
        internal virtual void Release()
        {
            m_sessionViewModels.ForEach(s => s.Release());
            m_sessionViewModels.Clear();
        }
    }
}
