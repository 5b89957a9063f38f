/*
 * Represents one session in the navigation menu. The first public constructor builds a stored
 * session from a group of database sessions created at the same time, and the second builds the
 * new session that collects incoming device data; both chain to the protected constructor, which
 * sets up the sorted measurement view. For a new session, measurements are keyed by measurement
 * filter type, and each add or update rewrites the autosave backup. TrySaveNewSession then creates
 * the database session, stores the test data, and deletes the backup. Measurement view models and
 * m_testDataDictionary are always changed together, so both hold the same set.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Documents;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.GuiViewModels.Navigation
{
    /// <summary>
    /// One session in the navigation menu: either the sessions of the database created at the same
    /// time, or the new session that receives the device's test data until it is saved. A new session
    /// holds one measurement per measurement filter type and writes its test data to the autosave
    /// backup file after each change.
    /// </summary>
    public class SessionViewModel : MenuItemViewModel
    {
        private readonly ObservableCollection<MeasurementViewModel> m_measurementViewModels = new ObservableCollection<MeasurementViewModel>();
        /// <summary>
        /// Kept alongside the collection so GetSupportingTestData and CreateModel can read the raw
        /// test data of each measurement.
        /// </summary>
        protected readonly Dictionary<MeasurementViewModel, ITestData> m_testDataDictionary = new Dictionary<MeasurementViewModel, ITestData>();
        private readonly IPreviewGenerator<ITestData> m_previewGenerator;
        /// <summary>
        /// Taken at construction; a new session reports this time as its CreateDate until it is
        /// stored.
        /// </summary>
        private readonly DateTimeOffset m_createDate = DateTimeOffset.Now;
        private IModuleDatabase m_database;
        private FlowDocument m_notes;
        private bool m_areNotesModified;
        private bool m_isNew;

        /// <summary>
        /// The stored sessions created at the same time; sessions that hold no test data are left out.
        /// </summary>
        public SessionViewModel(IGrouping<DateTime, ISession> sessions, IModuleDatabase database) : this((IPreviewGenerator<ITestData>)null)
        {
            m_database = database;
            // If no session in the group passes CommonDbExtensions.IsSessionValid, IsInvalid is
            // true, Model is null, SessionId is 0 and the notes are empty.
            var validSessions = sessions.Where(s => CommonDbExtensions.IsSessionValid(s)).ToList();
            IsInvalid = !validSessions.Any();
            IsNew = false;
            // Only the first valid session supplies the id, the examiner and the notes, while the
            // tests are gathered from all valid sessions.
            Model = validSessions.FirstOrDefault();
            SessionId = Model?.Id ?? 0;
            // The stored screener name takes precedence; the examiner record's name is used only
            // when it is null.
            Examiner = Model?.ScreenerName ?? Model?.Examiner?.Name;
            m_notes = Model?.Description?.ToFlowDocument() ?? new FlowDocument();

            foreach (var test in validSessions.SelectMany(s => s.Tests))
            {
                // Tests whose bytes GetFromBytes turns into null are skipped instead of ending the
                // load.
                var testData = TestDataFactory.GetFromBytes(test.Data, MessageLogger.Instance);
                if (testData != null)
                {
                    AddMeasurementViewModel(CreateMeasurementViewModel(testData, false), testData);
                }
            }
        }

        /// <summary>
        /// The new session of the database's selected patient.
        /// </summary>
        public SessionViewModel(IModuleDatabase database, string backupFilePath, IPreviewGenerator<ITestData> previewGenerator) : this(previewGenerator)
        {
            m_database = database;
            BackupFilePath = backupFilePath;
            // Autosave only runs with a backup path; the public setter can still turn it off
            // later.
            IsAutosaving = backupFilePath != null;
            Examiner = database?.SelectedExaminer?.Name;
        }

        /// <summary>
        /// A new session without database; CreateModel joins it to a database and a patient.
        /// </summary>
        protected SessionViewModel(IPreviewGenerator<ITestData> previewGenerator)
        {
            m_previewGenerator = previewGenerator;
            // Every session starts as new; the stored-session constructor then switches IsNew to
            // false.
            m_isNew = true;
            m_notes = new FlowDocument();

            MeasurementViewModels = CollectionViewSource.GetDefaultView(m_measurementViewModels);
            // The view sorts by measurement type, so the first item and the default type follow
            // that order rather than the order in which measurements arrived.
            MeasurementViewModels.SortDescriptions.Add(new SortDescription(nameof(MeasurementViewModel.MeasurementType), ListSortDirection.Ascending));
            // The view's current item is the selection, so any move of it announces
            // SelectedMeasurementViewModel.
            MeasurementViewModels.CurrentChanged += (sender, args) => OnPropertyChanged(nameof(SelectedMeasurementViewModel));
        }

        #region Properties

        public ISession Model { get; protected set; }

        public bool IsNew
        {
            get => m_isNew;
            private set
            {
                m_isNew = value;
                OnPropertyChanged(nameof(IsNew));
                OnPropertyChanged(nameof(Title));
            }
        }

        public bool IsInvalid { get; }

        /// <summary>
        /// A stored session shows its database create time; a new one, or one without a model,
        /// shows the construction time.
        /// </summary>
        public virtual DateTimeOffset CreateDate => Model != null && !IsNew ? new DateTimeOffset(Model.CreateDate) : m_createDate;

        /// <summary>
        /// Title is also passed as two of the arguments to CreateNewSession, so a new session is
        /// created under the localized current-session text.
        /// </summary>
        public string Title => IsNew
            ? LanguageReader.Instance.GetString(StringIDEnum.CurrentSession)
            : $"{CreateDate.ToShortDateString()} {CreateDate.ToShortTimeString()}";

        public override Enum IconType => GeometryIconTypeEnum.SessionList;

        public int SessionId { get; private set; }

        public string Examiner { get; }

        public FlowDocument Notes
        {
            get => m_notes;
            private set
            {
                m_notes = value;
                OnPropertyChanged(nameof(Notes));
            }
        }

        public bool AreNotesModified
        {
            get => m_areNotesModified;
            set
            {
                if (m_areNotesModified == value)
                {
                    return;
                }

                m_areNotesModified = value;
                OnPropertyChanged(nameof(AreNotesModified));
            }
        }

        public ICollectionView MeasurementViewModels { get; }

        public MeasurementViewModel SelectedMeasurementViewModel => MeasurementViewModels.CurrentItem as MeasurementViewModel;

        public MeasurementViewModel LastMeasurementViewModel => m_measurementViewModels.LastOrDefault();

        public bool HasMeasurements => m_measurementViewModels.Any();

        /// <summary>
        /// The selected measurement is preferred, then the first in the sorted and filtered view,
        /// and MeasurementTypeEnum.None when the view is empty.
        /// </summary>
        public MeasurementTypeEnum DefaultMeasurementType =>
            (SelectedMeasurementViewModel ?? MeasurementViewModels.OfType<MeasurementViewModel>().FirstOrDefault())?.MeasurementType ?? MeasurementTypeEnum.None;

        public Predicate<object> MeasurementFilter
        {
            get => MeasurementViewModels.Filter;
            set
            {
                MeasurementViewModels.Filter = value;
                // Measurements become checkable exactly while a filter is set; those added later
                // get the same state in AddMeasurementViewModel.
                m_measurementViewModels.ForEach(m => m.IsCheckable = IsFiltering);
                OnPropertyChanged(nameof(MeasurementFilter));
                OnPropertyChanged(nameof(IsFiltering));
            }
        }

        public bool IsFiltering => MeasurementViewModels.Filter != null;

        public string BackupFilePath { get; }

        public bool IsAutosaving { get; set; }

        public IEnumerable<Tuple<string, string>> TrackedProperties
        {
            get
            {
                yield return Tuple.Create("MeasurementCount", m_measurementViewModels.Count.ToString());
                yield return Tuple.Create("HasNotes", (!Notes.IsEmpty()).ToString());
            }
        }

        public IEnumerable<IEnumerable<Tuple<string, string>>> TrackedMeasurementProperties =>
            m_measurementViewModels.Select(m => new[]
            {
                Tuple.Create("MeasurementType", m.MeasurementFilterType.ToString()),
                Tuple.Create("Device", m.Model.DeviceType.ToString()),
                Tuple.Create("EarSide", m.EarSide.ToString())
            });

        #endregion

        #region Test data

        /// <summary>
        /// Only a new session accepts test data; a null or empty record is refused.
        /// </summary>
        public bool CanAddOrReplaceTestData(ITestData testData) => IsNew && testData != null && !testData.IsNull();

        /// <summary>
        /// Whether the new session holds each part of the test data already, as a measurement of the
        /// same type created at the same time.
        /// </summary>
        public virtual bool CanUpdateTestData(ITestData testData) =>
            CanAddOrReplaceTestData(testData)
            && testData.Distinct().All(t => FindMeasurementViewModel(t)?.Model.Get<IMeasurements>()?.CreateDate == t.Get<IMeasurements>()?.CreateDate);

        /// <summary>
        /// Adds the test data as a measurement; it replaces the measurement of the same type.
        /// </summary>
        public MeasurementViewModel AddTestDataToNewSession(ITestData testData)
        {
            // Matching uses the filter type, so a new record of a type already shown replaces it
            // and a session holds at most one measurement per filter type. It is unchecked before
            // removal so its compare brush is returned.
            var replacedMeasurementViewModel = FindMeasurementViewModel(testData);
            if (replacedMeasurementViewModel != null)
            {
                replacedMeasurementViewModel.IsChecked = false;
                m_measurementViewModels.Remove(replacedMeasurementViewModel);
                m_testDataDictionary.Remove(replacedMeasurementViewModel);
            }

            var measurementViewModel = CreateMeasurementViewModel(testData, true);
            AddMeasurementViewModel(measurementViewModel, testData);
            // Autosave rewrites the whole backup file, so the file reflects the replacement as
            // well.
            Autosave();
            return measurementViewModel;
        }

        public void UpdateTestDataInNewSession(ITestData testData)
        {
            // When no measurement of that filter type exists, nothing changes and no backup is
            // written.
            var measurementViewModel = FindMeasurementViewModel(testData);
            if (measurementViewModel == null)
            {
                return;
            }

            measurementViewModel.Update(testData);
            // The dictionary is updated along with the view model, so supporting data and the
            // database categories use the new record.
            m_testDataDictionary[measurementViewModel] = testData;
            Autosave();
        }

        public bool SelectMeasurementViewModel(MeasurementViewModel measurementViewModel)
        {
            // MoveCurrentTo fails when the item is not in the view, for example when it is
            // filtered out; IsSelected is then left untouched.
            if (!MeasurementViewModels.MoveCurrentTo(measurementViewModel))
            {
                return false;
            }

            // Setting IsSelected also fires the handler added in AddMeasurementViewModel, which
            // moves to the same item again without any effect.
            measurementViewModel.IsSelected = true;
            return true;
        }

        public MeasurementViewModel SelectFirstMeasurementViewModel()
        {
            // On an empty view the current item is null, so nothing is selected and null is
            // returned.
            MeasurementViewModels.MoveCurrentToFirst();
            if (SelectedMeasurementViewModel != null)
            {
                SelectedMeasurementViewModel.IsSelected = true;
            }

            return SelectedMeasurementViewModel;
        }

        /// <summary>
        /// The session's test data of the measurement type, e.g. the dual SISI test that a SISI print
        /// is supplemented with.
        /// </summary>
        public IEnumerable<ITestData> GetSupportingTestData(MeasurementTypeEnum measurementType) =>
            m_testDataDictionary.Values.Where(t => t.GetMeasurementType() == measurementType).ToList();

        /// <summary>
        /// Virtual so derived sessions can supply their own measurement view model type.
        /// </summary>
        protected virtual MeasurementViewModel CreateMeasurementViewModel(ITestData testData, bool isNew) => new MeasurementViewModel(testData, isNew);

        private MeasurementViewModel FindMeasurementViewModel(ITestData testData)
        {
            var measurementFilterType = testData.GetMeasurementFilterType();
            return m_measurementViewModels.FirstOrDefault(m => m.MeasurementFilterType == measurementFilterType);
        }

        private void AddMeasurementViewModel(MeasurementViewModel measurementViewModel, ITestData testData)
        {
            measurementViewModel.IsCheckable = IsFiltering;
            // Selecting an item in the menu makes it the view's current item, which in turn
            // announces SelectedMeasurementViewModel.
            measurementViewModel.PropertyChanged += (sender, args) =>
            {
                if (nameof(MeasurementViewModel.IsSelected) == args.PropertyName && measurementViewModel.IsSelected)
                {
                    MeasurementViewModels.MoveCurrentTo(measurementViewModel);
                }
            };

            m_measurementViewModels.Add(measurementViewModel);
            m_testDataDictionary[measurementViewModel] = testData;
            OnPropertyChanged(nameof(HasMeasurements));
            OnPropertyChanged(nameof(LastMeasurementViewModel));
        }

        #endregion

        #region Database

        /// <summary>
        /// The database session; a new session gets one for the selected patient, which is stored
        /// when the session is saved.
        /// </summary>
        public ISession GetModel()
        {
            // The model is created lazily for the database's selected patient; without a database,
            // null is returned.
            if (Model == null && m_database != null)
            {
                CreateModel(m_database, m_database.SelectedPatient);
            }

            return Model;
        }

        public virtual void CreateModel(IModuleDatabase database, IPatient patient)
        {
            m_database = database;
            // The categories are taken once each from the test data currently held.
            Model = database.CreateNewSession(patient, Title, Title, Notes, null,
                m_testDataDictionary.Values.Select(t => t.GetMeasurementCategory()).Distinct());
        }

        /// <summary>
        /// Stores the new session and returns its id; a stored session stores changed notes.
        /// </summary>
        public async Task<int> SaveAsync(string sessionName, Func<Task<string>> reportGenerator)
        {
            if (IsNew)
            {
                // Returns the new id on success and 0 when saving fails or there is nothing to
                // save.
                return await TrySaveNewSession(sessionName, reportGenerator, true) ? SessionId : 0;
            }

            // A stored session writes only its notes, and only when they were changed.
            if (AreNotesModified && Model != null)
            {
                Model.SetNotes(Notes);
                await Model.SaveAsync();
                AreNotesModified = false;
            }

            return SessionId;
        }

        /// <summary>
        /// Stores the new session with its measurements, report, preview and notes in the database.
        /// </summary>
        public async Task<bool> TrySaveNewSession(string sessionName, Func<Task<string>> reportGenerator, bool isLogging)
        {
            // Returns false without storing anything if the session is stored already or has no
            // measurements.
            if (!IsNew || !HasMeasurements)
            {
                return false;
            }

            try
            {
                // Without a report generator, the report is null.
                var report = await (reportGenerator?.Invoke() ?? Task.FromResult(default(string)));
                var model = GetModel();
                if (model == null)
                {
                    return false;
                }

                // Read from the view models, which hold the same records as the dictionary, each
                // updated by UpdateTestDataInNewSession.
                var testDataList = m_measurementViewModels.Select(m => m.Model).ToList();
                model.Name = sessionName;
                if (model.Protocol != null)
                {
                    model.Protocol.Name = sessionName;
                }

                model.Report = report;
                model.Image = CreatePreview(testDataList);
                model.ModuleId = m_database.GetModuleGuid(testDataList.Select(t => t.GetMeasurementCategory()).Distinct());
                // The examiner is preferred; when it is null, the screener name already on the
                // model is kept.
                model.ScreenerName = Examiner ?? model.ScreenerName;
                model.SetNotes(Notes);
                foreach (var testData in testDataList)
                {
                    model.CreateTest(testData.GetNameForDatabase(), testData.GetEarSide().ToEarSideId(), testData.GetStatus().ToStatusId(), testData.ToBytes(MessageLogger.Instance));
                }

                // Only after the database returns the id does the session stop being new, which
                // switches Title to the create date; the backup is then deleted because the data
                // is stored.
                SessionId = await model.SaveAsync(isLogging);
                IsNew = false;
                AreNotesModified = false;
                DeleteBackup();
                return true;
            }
            catch (Exception e)
            {
                DialogHandler.PromptUserAndLogError(this, ErrorEnum.SessionSaveFailed, e, "Failed to save the session.");
                return false;
            }
        }

        private string CreatePreview(IEnumerable<ITestData> testDataList)
        {
            // Sessions built without a preview generator, such as stored sessions, get no preview
            // image.
            if (m_previewGenerator == null)
            {
                return null;
            }

            // The decorator receives this session as its source, alongside the generator.
            using (var previewRenderer = new PreviewRenderer<ITestData>(testDataList, new SupplementingDecorator(m_previewGenerator, this)))
            {
                return previewRenderer.ToBase64XpsString();
            }
        }

        /// <summary>
        /// Drops the new session's measurements and its backup, or the stored session's note changes.
        /// </summary>
        public void Revert()
        {
            if (IsNew)
            {
                // Unchecking first returns every compare brush before the items are dropped.
                m_measurementViewModels.ForEach(m => m.IsChecked = false);
                m_measurementViewModels.Clear();
                m_testDataDictionary.Clear();
                Notes = new FlowDocument();
                DeleteBackup();
                OnPropertyChanged(nameof(HasMeasurements));
                OnPropertyChanged(nameof(LastMeasurementViewModel));
            }
            else
            {
                // A stored session only discards note edits by reloading the notes from the
                // model's description.
                Notes = Model?.Description?.ToFlowDocument() ?? new FlowDocument();
            }

            AreNotesModified = false;
        }

        public void Release()
        {
            // Unlike Revert, this leaves the backup file and the notes in place.
            m_measurementViewModels.ForEach(m => m.IsChecked = false);
            m_measurementViewModels.Clear();
            m_testDataDictionary.Clear();
            Model = null;
        }

        #endregion

        #region Autosave

        /// <summary>
        /// Writes the new session's test data to the backup file, each followed by the chunk ending.
        /// </summary>
        private void Autosave()
        {
            // Returns early when autosaving is off or no backup path is set.
            if (!IsAutosaving || BackupFilePath == null)
            {
                return;
            }

            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(BackupFilePath));
                // File.Create truncates any earlier content. Two measurements produce bytes1, 12,
                // bytes2, 12, each record followed by the chunk-ending byte.
                using (var stream = File.Create(BackupFilePath))
                {
                    foreach (var testData in m_measurementViewModels.Select(m => m.Model))
                    {
                        var bytes = testData.ToBytes(MessageLogger.Instance);
                        stream.Write(bytes, 0, bytes.Length);
                        stream.WriteByte((byte)ExpectedChunkEnding.TestDataToDataBase);
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                MessageLogger.Instance.LogError(GetType(), "Failed to write the autosave backup.", e);
            }
        }

        public void DeleteBackup()
        {
            if (BackupFilePath != null && File.Exists(BackupFilePath))
            {
                File.Delete(BackupFilePath);
            }
        }

        #endregion
    }
}
