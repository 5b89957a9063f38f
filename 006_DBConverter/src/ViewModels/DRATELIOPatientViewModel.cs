/*
 * Wraps one patient from the older database and carries that patient and their sessions into the
 * target database. The constructor looks for a matching patient in the target by social security
 * number. If it finds one with a different last name, it appends the last name to the number and
 * searches again, so two different people are not merged. SavePatientAsync stores the patient if
 * needed and converts the older sessions through SessionsConverter. It then splits them into
 * sessions already in the target and new ones, stores the new ones, records statistics, and fills
 * in missing previews and reports. Progress is reported through the caller's callback in six equal
 * steps of the patient's share. Release drops the sessions and the model after saving.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using DBConverter.Class;
using DBConverter.Conversion;
using DBConverter.Enums;
using DBConverter.Settings;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib.Class;
using DRATELIO.GeneralViewLib.Printing;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Printing;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;
using DratelioDatabase;

namespace DBConverter.ViewModels
{
    public class DRATELIOPatientViewModel : BaseViewModel
    {
        private bool m_shallBeConverted;
        /// <summary>
        /// Target database: searched for patients and sessions, and used to create sessions and
        /// build reports.
        /// </summary>
        private readonly IModuleDatabase m_db4ConvertedPatients;
        /// <summary>
        /// Source database, from which the patient's original sessions are read.
        /// </summary>
        private readonly DratelioDb m_dratelioDb;

        /// <summary>
        /// Sessions that SessionsFilter reports as absent from the target; only these are stored.
        /// </summary>
        private List<SessionViewModel>
            m_sessionsNotExistingInDb4ConvertedPatients = new List<SessionViewModel>();

        /// <summary>
        /// Sessions already in the target that have tests. They are not stored again and get no
        /// statistic, but they still get any missing preview or report.
        /// </summary>
        private List<SessionViewModel> m_sessionsExistingInDb4ConvertedPatients = new List<SessionViewModel>();

        public IList<SessionViewModel> SessionVMs { get; private set; } = new List<SessionViewModel>();

        /// <summary>
        /// ConvertViewModel reads this list to build its detailed result.
        /// </summary>
        public List<SessionStatistic> SessionsResultStatistic { get; } = new List<SessionStatistic>();

        public DRATELIOPatientViewModel(IPatient dratelioPatient, DratelioDb dratelioDb, IModuleDatabase db4ConvertedPatients)
        {
            // All three arguments are required; a missing one is logged with the DB10 resource
            // text and rejected with an ArgumentException.
            if (dratelioPatient == null || dratelioDb == null || db4ConvertedPatients==null)
            {
                MessageLogger.Log(LogLevel.Error, this,
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(
                    Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_db4ConvertedPatients = db4ConvertedPatients;
            m_dratelioDb = dratelioDb;

            // Model is either the patient already in the target, which has a nonzero Id, or the
            // source patient, which is stored later.
            Model = SearchPatient(dratelioPatient);
            FirstName = Model.FirstName;
            LastName = Model.LastName;
            // The default DateTime value is treated as an unknown birth date and exposed as null.
            DateOfBirth = Model.BirthDate == new DateTime() ? (DateTime?) null : Model.BirthDate;
            PatientNo = Model.PatientNo;
            SocialSecurityNumber = Model.SocialSecurityNumber;
            InsuranceNumber = Model.InsuranceNumber;
        }

        /// <summary>
        /// True only when the number was extended with the last name and the extended number
        /// matched no patient in the target.
        /// </summary>
        public bool IsSocialSecurityNumberModified { get; private set; }

        public bool PatientSaved { get; private set; }

        public string FirstName { get; }

        public string LastName { get; }

        public DateTime? DateOfBirth { get; }

        public string PatientNo { get; }

        public string SocialSecurityNumber { get; private set; }

        public string InsuranceNumber { get; }

        /// <summary>
        /// Set to null by Release.
        /// </summary>
        private IPatient Model { get; set; }

        public bool ShallBeConverted
        {
            get => m_shallBeConverted;
            set
            {
                if (value == m_shallBeConverted) return;

                m_shallBeConverted = value;
                OnPropertyChanged();
            }
        }

        public bool PatientNotSavedDueError { get; private set; }

        /// <summary>
        /// Returns null when preview creation is switched off in ConversionSettings. Otherwise
        /// rendering is marshalled onto the application's dispatcher, because the conversion runs
        /// on a worker task.
        /// </summary>
        private Func<IEnumerable<ITestData>, Task<string>> CreatePreviewFunc
        {
            get
            {
                if (!SettingsManager.Get<ConversionSettings>().PreviewIsCreated) return null;
                return (testDataCollection) => Application.Current.Dispatcher?.InvokeAsync(
                    () =>
                    {
                        using (var renderer = new PreviewRenderer<ITestData>(testDataCollection,
                            new PreviewGenerator()))
                        {
                            return renderer.ToBase64XpsString();
                        }
                    }, System.Windows.Threading.DispatcherPriority.Normal).Task;
            }
        }


        /// <summary>
        /// Same pattern as CreatePreviewFunc, switched by ReportIsGenerated and rendering through
        /// GenerateReport.
        /// </summary>
        private Func<ISession, Task<string>> GenerateReportFunc
        {
            get
            {
                if (!SettingsManager.Get<ConversionSettings>().ReportIsGenerated) return null;
                return (session) => Application.Current.Dispatcher?.InvokeAsync(
                    () => GenerateReport(session), System.Windows.Threading.DispatcherPriority.Normal).Task;
            }
        }

        /// <summary>
        /// An Id of 0 means the model has not been stored in the target yet.
        /// </summary>
        private bool IsModelSaved => Model.Id != 0;

        /// <summary>
        /// Example: the source patient has number 123 and last name Smith, and the target holds 123
        /// with last name Jones. The number becomes 123Smith and is searched again; if nothing is
        /// found, the flag is set and the source patient is returned with the extended number. If
        /// the last names match, the target patient is returned.
        /// </summary>
        private IPatient SearchPatient(IPatient dratelioPatient)
        {
            var patient4ConvertedDb = m_db4ConvertedPatients.SearchPatient(dratelioPatient.SocialSecurityNumber);

            if (patient4ConvertedDb == null)
            {
                return dratelioPatient;
            }

            if (dratelioPatient.LastName != patient4ConvertedDb.LastName)
            {
                // This changes the passed-in source patient itself, so Model carries the extended
                // number.
                dratelioPatient.SocialSecurityNumber += dratelioPatient.LastName;
                patient4ConvertedDb = m_db4ConvertedPatients.SearchPatient(dratelioPatient.SocialSecurityNumber);
                IsSocialSecurityNumberModified = patient4ConvertedDb == null;
                SocialSecurityNumber = dratelioPatient.SocialSecurityNumber;
            }

            return patient4ConvertedDb ?? dratelioPatient;
        }

        /// <summary>
        /// Returns false without reporting progress when the patient is not selected. Otherwise it
        /// returns true only if every preview and report is available and no cancel was requested.
        /// Any exception is logged and rethrown to the caller.
        /// </summary>
        public async Task<bool> SavePatientAsync(Action<double> incrementProgressCircle,
            double singlePercentage,
            CancellationToken ct)
        {
            PatientNotSavedDueError = false;
            PatientSaved = false;
            if (!ShallBeConverted) return false;

            // Six increments: one each after saving, after building the converter, after
            // converting and after filtering, plus one for storing and one for previews and
            // reports. A share of 25 gives steps of about 4.17.
            double stepPercentage = singlePercentage / 6;

            try
            {
                // A patient found in the target is not stored a second time.
                if (!IsModelSaved) SaveModel();
                // Source sessions are looked up by the original number, so a last name appended by
                // SearchPatient is stripped first; 123Smith becomes 123.
                string originSocialSecurityNumberDratelio = ExtractOriginalSocialSecurityNumber(Model.SocialSecurityNumber, Model.LastName);
                incrementProgressCircle(stepPercentage);
                // CreateNewSession acts as the factory that creates each converted session in the
                // target for Model; the preview and report functions may be null.
                var sessionsConverter = new SessionsConverter(m_dratelioDb, GenerateReportFunc,
                    CreateNewSession,
                    CreatePreviewFunc, m_dratelioDb.GetSessions(originSocialSecurityNumberDratelio));
                incrementProgressCircle(stepPercentage);
                SessionVMs = sessionsConverter.ConvertSessionsData();
                incrementProgressCircle(stepPercentage);
                UpdateSessionLists();
                incrementProgressCircle(stepPercentage);
                StoreSessions(incrementProgressCircle, stepPercentage);
                // Excluding only the existing sessions that have tests means statistics cover the
                // new sessions plus any existing sessions without tests.
                foreach (var conversionSession in SessionVMs.Except(m_sessionsExistingInDb4ConvertedPatients))
                {
                    SessionsResultStatistic.Add(new SessionStatistic(conversionSession));
                }

                return await UpdateSessionPreviewsAndReportsAsync(incrementProgressCircle, stepPercentage, ct);
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Error, GetType(), "Conversion is going wrong.", ex);
                throw;
            }
        }

        /// <summary>
        /// The error flag is set before rethrowing so it is visible to the result statistics, and
        /// PatientSaved is only set after a successful save.
        /// </summary>
        private void SaveModel()
        {
            try
            {
                Model.SaveSync();
            }
            catch (Exception)
            {
                PatientNotSavedDueError = true;
                throw;
            }

            PatientSaved = IsModelSaved;
        }

        /// <summary>
        /// A null last name, or a number that does not end with it, returns the number unchanged.
        /// </summary>
        private string ExtractOriginalSocialSecurityNumber(string socialSecurityNumber, string lastName)
        {
            if (lastName == null) return socialSecurityNumber;
            if (!socialSecurityNumber.EndsWith(lastName)) return socialSecurityNumber;

            return socialSecurityNumber.Remove(socialSecurityNumber.Length - lastName.Length);
        }

        /// <summary>
        /// The filter compares against the target's sessions for Model's current number, which may
        /// include the appended last name.
        /// </summary>
        private void UpdateSessionLists()
        {
            m_sessionsNotExistingInDb4ConvertedPatients =
                new SessionsFilter(m_db4ConvertedPatients, Model.SocialSecurityNumber)
                    .FilterSessionsNotExisting(SessionVMs).ToList();

            m_sessionsExistingInDb4ConvertedPatients = SessionVMs
                .Except(m_sessionsNotExistingInDb4ConvertedPatients).Where(s => s.HasTests).ToList();
        }

        /// <summary>
        /// The storing step is split across sessions; for example, a step of 4 with 2 new sessions
        /// adds 2 after each. With no new sessions the whole step is added at once.
        /// </summary>
        private void StoreSessions(Action<double> incrementProgressCircle, double stepPercentage)
        {
            if (m_sessionsNotExistingInDb4ConvertedPatients.Any())
            {
                double stepPercentagePerSessions =
                    stepPercentage / m_sessionsNotExistingInDb4ConvertedPatients.Count;
                foreach (var sessionVm in m_sessionsNotExistingInDb4ConvertedPatients)
                {
                    sessionVm.StoreSession();
                    incrementProgressCircle(stepPercentagePerSessions);
                }
            }
            else
            {
                incrementProgressCircle(stepPercentage);
            }
        }

        /// <summary>
        /// New sessions without any saved measurement are skipped. Cancellation is checked before
        /// each preview and each report, and a break leaves the remaining progress for the caller
        /// to make up. The &amp;= makes a single failed update turn the result false.
        /// </summary>
        private async Task<bool> UpdateSessionPreviewsAndReportsAsync(Action<double> incrementProgressCircle,
            double stepPercentage,
            CancellationToken ct)
        {
            bool allAvailable = true;

            var allConvertedSessions = m_sessionsExistingInDb4ConvertedPatients
                .Concat(m_sessionsNotExistingInDb4ConvertedPatients.Where(s => s.NumberOfSavedMeasurements > 0))
                .ToList();

            if (allConvertedSessions.Any())
            {
                double stepPercentagePerSessions = stepPercentage / allConvertedSessions.Count;
                foreach (var sessionVm in allConvertedSessions)
                {
                    if (ct.IsCancellationRequested) break;
                    if (!sessionVm.HasPreview) allAvailable &= await sessionVm.TryUpdatePreviewAsync();
                    if (ct.IsCancellationRequested) break;
                    if (!sessionVm.HasReport) allAvailable &= await sessionVm.TryUpdateReportAsync();

                    incrementProgressCircle(stepPercentagePerSessions);
                }
            }
            else
            {
                incrementProgressCircle(stepPercentage);
            }

            return allAvailable && !ct.IsCancellationRequested;
        }

        /// <summary>
        /// Builds a temporary PatientViewModel holding only this session against the target
        /// database, selects its first measurement, and renders the report as a base64 XPS string.
        /// The temporary model is released even when rendering throws.
        /// </summary>
        private string GenerateReport(ISession session)
        {
            PatientViewModel patientToPrintSession = null;

            try
            {
                patientToPrintSession = new PatientViewModel(Model,
                    new List<ISession>(1) {session},
                    m_db4ConvertedPatients,
                    new SessionPrintContext());
                patientToPrintSession.SessionCollectionViewModel.SelectFirstMeasurementViewModel(session.Id);

                var printingPage = new SessionPreviewViewModel(patientToPrintSession,
                    SettingsManager.Get<ReportSettings>(),
                    new SessionPrintTemplateProvider(),
                    DisplayOptions.Report);

                return printingPage.PrintingService.Document.Preview.ToBase64XpsString();
            }
            finally
            {
                patientToPrintSession?.Release();
            }
        }

        /// <summary>
        /// Public so it can be passed as the session factory; sessionName is used for both name
        /// arguments.
        /// </summary>
        public ISession CreateNewSession(string sessionName,
            System.Windows.Documents.FlowDocument notesDocument,
            string sessionImage,
           IEnumerable<MeasurementCategory> measurementCategories)
        {
            return m_db4ConvertedPatients.CreateNewSession(Model, sessionName, sessionName, notesDocument,
                sessionImage, measurementCategories);
        }

        /// <summary>
        /// The target cache is cleared only when there were sessions to release, and a collection
        /// is forced after each patient.
        /// </summary>
        public void Release()
        {
            bool releaseCache = SessionVMs.Any();
            SessionVMs.ForEach(s => s.Release());
            SessionVMs.Clear();
            Model = null;
            if (releaseCache) m_db4ConvertedPatients.ClearCache();
            GC.Collect();
        }
    }
}
