/*
 * Converts one patient read from the source database into the target patient database in three
 * equal progress steps. SavePatientAsync finds a matching target patient by social security number
 * or stores the source patient, SaveSessions creates the sessions the target lacks, and
 * UpdateSessionPreviewsAndReportsAsync adds missing previews and reports. Model and both session
 * lists are shared across these steps: SearchPatient may replace Model, SaveSessions refills the
 * lists, and the last step and Release read them. Release drops Model and the sessions, so it
 * belongs after saving. Previews and reports are rendered on the WPF dispatcher and only when the
 * conversion settings enable them.
 */
namespace DBConverterOAE.ViewModels
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Documents;
    using Class;
    using DRATELIO.DataManagement.Class;
    using DRATELIO.DataManagement.Enums;
    using DRATELIO.DataManagement.Interface;
    using DBHandlers;
    using DBHandlers.Interfaces;
    using SELDAVEX.Common.DatabaseInterface;
    using Enums;
    using DRATELIO.GeneralViewLib.Class;
    using DRATELIO.GeneralViewLib.Printing;
    using DRATELIO.GuiViewModels.Navigation;
    using DRATELIO.GuiViewModels.Printing;
    using DRATELIO.LoggingLib;
    using DRATELIO.MeasurementViewModels.Class;
    using DRATELIO.Common.TestData.Interface;
    using DRATELIO.SybeNo.Class;
    using Settings;
    using DRATELIO.Settings.AllUsers.Categories;
    using DRATELIO.ViewModelsLib;
    using DRATELIO.ViewModelsLib.Class;
    using DRATELIO.ViewModelsLib.Interface;
    using MessageLogger = DRATELIO.LoggingLib.MessageLogger;

    /// <summary>
    ///     ViewModel for a patient.
    /// </summary>
    internal class PatientBaseViewModel : BaseViewModel
    {
        /// <summary>
        ///     Identifies whether this patient entry should be converted.
        /// </summary>
        private bool m_shallBeConverted;


        /// <summary>
        ///     Used to access the dratelio patient database.
        /// </summary>
        private readonly IModuleDatabase m_moduleDatabase;

        /// <summary>
        ///     Represents the database to take the sessions from.
        /// </summary>
        private readonly IMeasurementDb m_sourceDbForSessions;

        /// <summary>
        ///     All sessions in this collection do not exist in the dratelio patient database, therefore the conversion must be done.
        /// </summary>
        private List<SessionViewModel> m_sessionsNotExistingInDb4ConvertedPatients = new List<SessionViewModel>();

        /// <summary>
        ///     All sessions in this collection already exist in the dratelio patient database, therefore just missing stuff
        ///     (preview images, reports) must be converted.
        /// </summary>
        private List<SessionViewModel> m_sessionsExistingInDb4ConvertedPatients = new List<SessionViewModel>();

        /// <summary>
        ///     Gets the conversion statistic data of the resulting session conversions.
        /// </summary>
        public List<SessionStatistic> SessionsResultStatistic { get; } = new List<SessionStatistic>();

        /// <summary>
        ///     Initializes a new instance of the <see cref="PatientBaseViewModel" /> class.
        /// </summary>
        /// <param name="dratelioPatient">Patient read from an existing source dratelio database file.</param>
        /// <param name="sourceDbForSessions">Database to take the sessions of the patient from.</param>
        /// <param name="dbForConvertedPatients">Patient database where the patients will be stored.</param>
        public PatientBaseViewModel(IPatient dratelioPatient, IMeasurementDb sourceDbForSessions,
            IModuleDatabase dbForConvertedPatients)
        {
            // All three inputs are required; a null logs the DB10 resource message at Error level
            // and throws ArgumentException with the same text, so no partly built instance exists.
            if (dratelioPatient == null || sourceDbForSessions == null || dbForConvertedPatients == null)
            {
                MessageLogger.Log(LevelEnum.Error, this,
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_moduleDatabase = dbForConvertedPatients;
            m_sourceDbForSessions = sourceDbForSessions;
            // The display properties below are copied once here; only SocialSecurityNumber changes
            // later, when SearchPatient appends the last name.
            Model = dratelioPatient;

            FirstName = Model.FirstName;
            LastName = Model.LastName;
            // An unset birth date, the default DateTime value, is exposed as null instead of that
            // value.
            DateOfBirth = default(DateTime) != Model.BirthDate ? (DateTime?) Model.BirthDate : null;
            PatientNo = Model.PatientNo;
            SocialSecurityNumber = Model.SocialSecurityNumber;
            InsuranceNumber = Model.InsuranceNumber;
        }

        /// <summary>
        ///     This property indicates, if the patient could not be saved in the new database due to an error.
        /// </summary>
        public bool PatientNotSavedDueError
        {
            get;
            private set;
        }

        /// <summary>
        ///     This property indicates whether the <see cref="SocialSecurityNumber"/> was modified or not.
        /// </summary>
        public bool IsSocialSecurityNumberModified { get; private set; }

        /// <summary>
        ///     This property indicates, if the conversion of this patient is successful and the patient was saved in the new
        ///     database.
        /// </summary>
        public bool IsSaved
        {
            get;
            set;
        }

        #region Properties from model

        /// <summary>
        ///     The first name of the patient.
        /// </summary>
        public string FirstName { get; }

        /// <summary>
        ///     The last name of the patient.
        /// </summary>
        public string LastName { get; }

        /// <summary>
        ///     Birth date of the patient.
        /// </summary>
        public DateTime? DateOfBirth { get; }

        /// <summary>
        ///     Unique number of the patient. Usually given by the clinic.
        /// </summary>
        public string PatientNo { get; }

        /// <summary>
        ///     Social security number of the patient. Should be used, if <see cref="FirstName" />, <see cref="LastName" /> and
        ///     <see cref="DateOfBirth" /> is not enough to define a patient clearly.
        /// </summary>
        public string SocialSecurityNumber { get; private set; }

        /// <summary>
        ///     Insurance number of the patient.
        /// </summary>
        public string InsuranceNumber { get; }

        #endregion Properties from model

        #region Properties from viewmodel

        /// <summary>
        ///     Actual patient model that is operated.
        /// </summary>
        private IPatient Model { get; set; }

        /// <summary>
        ///     Gets or sets a value indicating whether this patient should be converted.
        /// </summary>
        public bool ShallBeConverted
        {
            get
            {
                return m_shallBeConverted;
            }

            set
            {
                // Notification is raised only on an actual change, so setting the same value again
                // does not trigger listeners.
                if (value != m_shallBeConverted)
                {
                    m_shallBeConverted = value;
                    OnPropertyChanged(nameof(ShallBeConverted));
                }
            }
        }

        /// <summary>
        ///     Identifies whether the model is saved in the database or not.
        /// </summary>
        private bool IsModelSaved => Model.Id != 0;

        /// <summary>
        ///     Action to generate a report string or null.
        /// </summary>
        private Func<ISession, Task<string>> GenerateReportFunc
        {
            get
            {
                // Null when reports are disabled; the settings are read on every get, and
                // SaveSessions reads this property for each SessionViewModel it builds.
                Func<ISession, Task<string>> func = null;
                var settings = SettingsManager.Get<ConversionSettings>();

                if (settings.ReportIsGenerated)
                {
                    func = session =>
                    {
                        // Report rendering builds WPF view models, so it is queued on the
                        // application dispatcher and the caller awaits the dispatcher operation's
                        // task.
                        return Application.Current.Dispatcher?.InvokeAsync(() => GenerateReport(session))
                            .Task;
                    };
                }

                return func;
            }
        }

        /// <summary>
        ///     Action to generate a preview or null.
        /// </summary>
        private Func<IEnumerable<ITestData>, Task<string>> CreatePreviewFunc
        {
            get
            {
                Func<IEnumerable<ITestData>, Task<string>> func = null;
                var settings = SettingsManager.Get<ConversionSettings>();

                if (settings.PreviewIsCreated)
                {
                    // Same dispatcher hand-off as for reports; the renderer is given the test data
                    // and a PreviewGenerator, and is disposed right after producing the Base64 XPS
                    // string.
                    func = testDataCollection => Application.Current.Dispatcher?.InvokeAsync(() =>
                    {
                        using (PreviewRenderer<ITestData> previewRenderer =
                            new PreviewRenderer<ITestData>(testDataCollection, new PreviewGenerator()))
                        {
                            return previewRenderer.ToBase64XpsString();
                        }
                    }).Task;
                }

                return func;
            }
        }

        #endregion Properties from viewmodel

        #region Methods

        /// <summary>
        ///     Searches for the <paramref name="dratelioPatient" /> in the database for the converted patients.
        /// </summary>
        /// <param name="dratelioPatient">The <see cref="IPatient" /> of this <see cref="PatientBaseViewModel" />.</param>
        /// <returns>The found <see cref="IPatient" />.</returns>
        private IPatient SearchPatient(IPatient dratelioPatient)
        {
            // The match is by social security number only; with no match the source patient itself
            // is returned, and SavePatientAsync decides by its Id whether to store it.
            IPatient resultPatient = m_moduleDatabase.SearchPatient(dratelioPatient.SocialSecurityNumber);
            if (resultPatient == null)
            {
                return dratelioPatient;
            }

            // Same number but a different last name is treated as a different person: the last
            // name is appended to the number, e.g. "123" with "Smith" becomes "123Smith", and an
            // exact search looks for a patient already stored under that combined number.
            if (dratelioPatient.LastName != resultPatient.LastName)
            {
                // This changes the number on the passed patient itself, which is Model, so a later
                // save stores the combined number.
                dratelioPatient.SocialSecurityNumber += dratelioPatient.LastName;
                resultPatient = m_moduleDatabase.SearchPatientExact(dratelioPatient.SocialSecurityNumber);
                // True only when no stored patient carries the combined number.
                IsSocialSecurityNumberModified = resultPatient == null;
                SocialSecurityNumber = dratelioPatient.SocialSecurityNumber;
            }

            // A same-name match or an exact combined-number match replaces Model; otherwise the
            // renamed source patient is kept.
            return resultPatient ?? dratelioPatient;
        }

        /// <summary>
        ///     Extracts original social security number. Should be called before identified patient are saved, because then there
        ///     is no guarantee anymore.
        /// </summary>
        /// <param name="socialSecurityNumber">
        ///     The <see cref="IPatient.SocialSecurityNumber" /> what should be extracted (
        ///     <see cref="IPatient.SocialSecurityNumber" /> of <see cref="Model" />).
        /// </param>
        /// <param name="lastName">
        ///     The <see cref="IPatient.LastName" /> what should be extracted (<see cref="IPatient.LastName" /> of
        ///     <see cref="Model" />).
        /// </param>
        /// <returns>The social security number without the appended last name.</returns>
        protected string ExtractOriginalSocialSecurityNumber(string socialSecurityNumber, string lastName)
        {
            // Reverses the suffix added by SearchPatient, e.g. ("123Smith", "Smith") gives "123";
            // a number not ending with the last name, or a null last name, comes back unchanged.
            if (lastName == null)
            {
                return socialSecurityNumber;
            }

            return socialSecurityNumber.EndsWith(lastName)
                ? socialSecurityNumber.Remove(socialSecurityNumber.Length - lastName.Length)
                : socialSecurityNumber;
        }

        /// <summary>
        ///     Creates a new session for the patient.
        /// </summary>
        /// <param name="sessionName">
        ///     The session name for the user to indentiy the <see cref="ISession" />.
        /// </param>
        /// <param name="notesDocument">The <see cref="FlowDocument" /> of the user notes.</param>
        /// <param name="sessionImage">A base 64 string of the session image.</param>
        /// <param name="measurementCategories">The <see cref="MeasurementCategory" />s of this session.</param>
        /// <param name="createDate">The initial creation date of the session. Will not be changed after assignment.</param>
        /// <returns>The created session.</returns>
        public ISession CreateNewSession(string sessionName, FlowDocument notesDocument, string sessionImage,
            IEnumerable<MeasurementCategory> measurementCategories, DateTime createDate)
        {
            // Used as the factory SaveSessions hands to each new SessionViewModel; the session is
            // created for Model, so Model must already be the found or stored patient, and
            // sessionName is passed for both name arguments.
            ISession newSession =
                m_moduleDatabase.CreateNewSession(Model, sessionName, sessionName, notesDocument,
                    sessionImage, measurementCategories);
            // Overwritten after creation so the session carries the date passed in by the caller.
            newSession.CreateDate = createDate;
            return newSession;
        }

        /// <summary>
        ///     Saves the sessions of this patient to the dratelio patient database.
        /// </summary>
        /// <param name="incrementProgressCircle">Action to increment progress bar.</param>
        /// <param name="stepPercentage">Total possible percentage amount done within this step.</param>
        private void SaveSessions(Action<double> incrementProgressCircle, double stepPercentage)
        {
            // Sessions of the target patient whose ModuleId matches the module for
            // MeasurementCategory.Oae count as already converted; they get only the report and
            // preview functions, not the session factory.
            m_sessionsExistingInDb4ConvertedPatients = Model.Sessions.Where(session =>
                session.ModuleId == m_moduleDatabase.GetModuleGuid(MeasurementCategory.Oae.ToEnumerable())).Select(
                session => new SessionViewModel(session, GenerateReportFunc, CreatePreviewFunc)).ToList();

            // These infos describe the sessions the target already holds and go into the source
            // query along with the number; ToList evaluates them once.
            IEnumerable<SessionInfo> sessionInfos = m_sessionsExistingInDb4ConvertedPatients.Select(sessionVm =>
                new SessionInfo(sessionVm.Model,
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()))).ToList();

            // The source database is queried with the unmodified number, so any last name appended
            // by SearchPatient is stripped first.
            string originalSSN = ExtractOriginalSocialSecurityNumber(Model.SocialSecurityNumber, Model.LastName);
            // Sessions returned here are the ones to create; unlike existing ones they also get
            // CreateNewSession and the source's friendly name.
            m_sessionsNotExistingInDb4ConvertedPatients =
                m_sourceDbForSessions.GetSessions(originalSSN, sessionInfos).Select(oaeSession =>
                    new SessionViewModel(oaeSession, GenerateReportFunc, CreatePreviewFunc, CreateNewSession,
                        m_sourceDbForSessions.FriendlySourceName)).ToList();

            if (m_sessionsNotExistingInDb4ConvertedPatients.Any())
            {
                // The step share is divided evenly, e.g. a step of 10 over 4 sessions reports 2.5
                // after each save.
                double singlePercentage = stepPercentage / m_sessionsNotExistingInDb4ConvertedPatients.Count;
                foreach (SessionViewModel session in m_sessionsNotExistingInDb4ConvertedPatients)
                {
                    session.SaveSession();
                    incrementProgressCircle(singlePercentage);
                }
            }
            else
            {
                // With nothing to convert the whole step is reported at once, so every patient
                // adds the same total.
                incrementProgressCircle(stepPercentage);
            }
        }

        /// <summary>
        ///     Saves all items of this patient to the new database. Must be called after the patient model is filled.
        /// </summary>
        /// <param name="incrementProgressCircle">Used to update the progress bar.</param>
        /// <param name="singlePercentage">Can be used to compute the percentage amount for the progress bar.</param>
        /// <param name="ct">Cancellation token for task.</param>
        /// <returns>Returns true, if the patient was stored successfully; false if it was not stored or not checked.</returns>
        public async Task<bool> SavePatientAsync(Action<double> incrementProgressCircle, double singlePercentage,
            CancellationToken ct)
        {
            // Both flags are reset first so a result from an earlier call never survives this one.
            PatientNotSavedDueError = false;
            IsSaved = false;

            // Unchecked patients return before any progress is reported; ConvertViewModel still
            // advances the bar by their share afterwards.
            if (!ShallBeConverted)
            {
                return false;
            }

            // The patient's share is split into three equal steps: storing the patient, creating
            // sessions, and adding previews and reports; e.g. 30 gives 10 each.
            double stepPercentage = singlePercentage / 3;
            try
            {
                // Must precede SaveSessions, because it may replace Model or change its number,
                // which decides where sessions go and which number is sent to the source.
                Model = SearchPatient(Model);
                // IsModelSaved compares Id with 0, so a patient found in the target is not stored
                // again.
                if (!IsModelSaved)
                {
                    SaveModel();
                }

                incrementProgressCircle(stepPercentage);

                SaveSessions(incrementProgressCircle, stepPercentage);

                // Statistics are recorded only for sessions created in this run, not for already
                // existing ones.
                foreach (SessionViewModel session in m_sessionsNotExistingInDb4ConvertedPatients)
                {
                    SessionsResultStatistic.Add(new SessionStatistic(session));
                }

                return await UpdateSessionPreviewsAndReportsAsync(incrementProgressCircle, stepPercentage, ct);
            }
            catch (Exception exception)
            {
                // The error is logged here and rethrown to the caller.
                MessageLogger.Log(LevelEnum.Error, GetType(), "Conversion is going wrong.", exception);
                throw;
            }
        }

        /// <summary>
        ///     Calls the synchronized save method of the save method of the database.
        /// </summary>
        private void SaveModel()
        {
            try
            {
                // A failure sets PatientNotSavedDueError before rethrowing, so the flag is still
                // readable after the exception.
                Model.SaveSync();
            }
            catch (Exception)
            {
                PatientNotSavedDueError = true;
                throw;
            }

            // IsSaved turns true only when the save left a nonzero Id; a patient found already
            // stored in the target keeps IsSaved false.
            IsSaved = IsModelSaved;
        }

        /// <summary>
        ///     Frees this object and all other references.
        /// </summary>
        public void Release()
        {
            // Evaluated before the lists are cleared, because afterwards both would be empty.
            bool releaseHandled = m_sessionsExistingInDb4ConvertedPatients.Any() ||
                                  m_sessionsNotExistingInDb4ConvertedPatients.Any();

            m_sessionsExistingInDb4ConvertedPatients.ForEach(s => s.Release());
            m_sessionsExistingInDb4ConvertedPatients.Clear();

            m_sessionsNotExistingInDb4ConvertedPatients.ForEach(s => s.Release());
            m_sessionsNotExistingInDb4ConvertedPatients.Clear();

            // Dropping Model means this must not run before saving and report generation have
            // finished.
            Model = null;

            if (releaseHandled)
            {
                // The database cache is cleared only when this patient had sessions to handle.
                m_moduleDatabase.ClearCache();
            }

            // Forces a full garbage collection after each released patient.
            GC.Collect();
        }

        /// <summary>
        ///     Updates preview and report for sessions of this patient missing them. Can be used stand alone.
        /// </summary>
        /// <param name="incrementProgressCircle">Used to update the progress bar.</param>
        /// <param name="stepPercentage">Total possible percentage amount done within this step.</param>
        /// <param name="ct">Cancellation token for task.</param>
        private async Task<bool> UpdateSessionPreviewsAndReportsAsync(Action<double> incrementProgressCircle,
            double stepPercentage, CancellationToken ct)
        {
            bool success = true;

            // Candidates are all existing sessions plus new sessions that saved at least one
            // measurement; a new session with none is left out.
            List<SessionViewModel> sessionsWithoutPreviewOrReportInDb4ConvertedPatients =
                m_sessionsExistingInDb4ConvertedPatients.Concat(
                    m_sessionsNotExistingInDb4ConvertedPatients.Where(s => 0 < s.NumberOfSavedMeasurements)).ToList();

            if (sessionsWithoutPreviewOrReportInDb4ConvertedPatients.Any())
            {
                // e.g. a step of 10 over 4 sessions reports 2.5 per finished session; a cancelled
                // loop leaves the rest of the step unreported.
                double stepPercentagePerSessions = stepPercentage / sessionsWithoutPreviewOrReportInDb4ConvertedPatients.Count;

                foreach (SessionViewModel session in sessionsWithoutPreviewOrReportInDb4ConvertedPatients)
                {
                    // Cancellation is checked before the preview and again before the report, so
                    // work can stop between the two for one session.
                    if (ct.IsCancellationRequested)
                    {
                        break;
                    }

                    if (!session.HasPreview)
                    {
                        // The &= keeps success false once any update fails, while the loop still
                        // processes the remaining sessions.
                        success &= await session.TryUpdatePreviewAsync();
                    }

                    if (ct.IsCancellationRequested)
                    {
                        break;
                    }

                    if (!session.HasReport)
                    {
                        success &= await session.TryUpdateReportAsync();
                    }

                    incrementProgressCircle(stepPercentagePerSessions);
                }
            }
            else
            {
                incrementProgressCircle(stepPercentage);
            }

            // A cancelled run returns false even when every attempted update succeeded.
            return success && !ct.IsCancellationRequested;
        }

        /// <summary>
        ///     Generates a report out of the given session.
        /// </summary>
        /// <param name="session">The session to generate a report if.</param>
        /// <returns>The report as Base64 encoded XPS string.</returns>
        private string GenerateReport(ISession session)
        {
            PatientViewModel viewModel = null;
            try
            {
                // A temporary view model holding only this session supplies what the print
                // template renders; it reads Model, so this only works before Release.
                viewModel = new PatientViewModel(Model, new List<ISession> { session },
                    m_moduleDatabase, new SessionPrintContext());
                // Selects the first measurement view model of this session before the preview view
                // model is built from it.
                viewModel.SessionCollectionViewModel.SelectFirstMeasurementViewModel(session.Id);
                SessionPreviewViewModel previewViewModel = new SessionPreviewViewModel(viewModel,
                    SettingsManager.Get<ReportSettings>(), new SessionPrintTemplateProvider(), DisplayOptions.Report);

                return previewViewModel.PrintingService.Document.Preview.ToBase64XpsString();
            }
            finally
            {
                // Runs also when rendering throws, so the temporary view model is always released.
                viewModel?.Release();
            }
        }

        /// <summary>
        ///     Creates the <see cref="ITestData" /> Preview.
        /// </summary>
        /// <param name="testData">The <see cref="ITestData" /> to create the preview for.</param>
        /// <returns>The preview within a <see cref="FixedDocument" />.</returns>
        private FixedDocument CreatePreview(ITestData testData)
        {
            // The PreviewGenerator that CreatePreviewFunc hands to the renderer makes the same preview.
            return testData.ToPreviewFixedDocument();
        }

        #endregion Methods
    }
}
