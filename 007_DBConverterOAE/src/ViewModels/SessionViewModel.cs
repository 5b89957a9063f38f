/*
 * One OAE session of a patient's conversion. It is built either on a session that the target
 * database already holds, of which only the preview and the report may be missing, or on a session
 * read from the source database, which SaveSession creates in the target with one test holding the
 * session's OAE test data. A session without OAE data is not supported and is not created. The
 * counters feed the session's SessionStatistic. Release drops every reference, so nothing else may
 * be called afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using DBConverterOAE.Enums;
using DBHandlers.Interfaces;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.LoggingLib;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using SELDAVEX.Common.DatabaseInterface;
using IOaeMeasurements = DRATELIO.Data.TestDataLib.Interface.IOaeMeasurements;

namespace DBConverterOAE.ViewModels
{
    /// <summary>
    /// Contains information about an OAE <see cref="ISession"/>.
    /// </summary>
    public class SessionViewModel
    {
        private IOaeSession m_oaeSession;
        private string m_sourceName;
        private Func<ISession, Task<string>> m_generateReport;
        private Func<IEnumerable<ITestData>, Task<string>> m_createPreview;
        private Func<string, FlowDocument, string, IEnumerable<MeasurementCategory>, DateTime, ISession> m_createNewSession;

        /// <summary>
        /// Initializes a new instance for a session the target database already holds.
        /// </summary>
        public SessionViewModel(ISession session, Func<ISession, Task<string>> generateReport, Func<IEnumerable<ITestData>, Task<string>> createPreview)
        {
            Model = session;
            m_generateReport = generateReport;
            m_createPreview = createPreview;
        }

        /// <summary>
        /// Initializes a new instance for a session of the source database that SaveSession creates.
        /// </summary>
        public SessionViewModel(
            IOaeSession oaeSession,
            Func<ISession, Task<string>> generateReport,
            Func<IEnumerable<ITestData>, Task<string>> createPreview,
            Func<string, FlowDocument, string, IEnumerable<MeasurementCategory>, DateTime, ISession> createNewSession,
            string sourceName)
            : this(null, generateReport, createPreview)
        {
            if (oaeSession == null || createNewSession == null)
            {
                MessageLogger.Log(LevelEnum.Error, this, Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
                throw new ArgumentException(Properties.Resources.ResourceManager.GetString(ErrorCodeEnum.DB10.ToString()));
            }

            m_oaeSession = oaeSession;
            m_createNewSession = createNewSession;
            m_sourceName = sourceName;
            IsNotSupportedSession = oaeSession.TestData?.HasData<IOaeMeasurements>() != true;
        }

        public ISession Model { get; private set; }

        public MeasurementCategory MeasurementCategory => MeasurementCategory.Oae;

        public DateTime CreateDateTime => Model?.CreateDate ?? m_oaeSession?.CreateDate ?? default;

        public int NumberOfCorruptMeasurements { get; private set; }

        public bool IsNotSupportedSession { get; }

        /// <summary>
        /// A supported session of the source database holds one measurement; a stored one holds its tests.
        /// </summary>
        public int NumberOfConvertibleMeasurements => m_oaeSession == null ? Model?.Tests?.Count() ?? 0 : IsNotSupportedSession ? 0 : 1;

        public int NumberOfSavedMeasurements => Model == null || Model.Id == 0 ? 0 : Model.Tests.Count();

        public bool HasPreview => Model?.Image != null;

        public bool HasReport => Model?.Report != null;

        /// <summary>
        /// Creates the source session in the target database and saves it. A failure is logged and
        /// counted as a corrupt measurement.
        /// </summary>
        public void SaveSession()
        {
            if (IsNotSupportedSession)
            {
                return;
            }

            try
            {
                var testData = m_oaeSession.TestData;
                var commonTestData = TestDataFactory.GetFromBytes(testData.ToBytes(MessageLogger.Instance));
                Model = m_createNewSession(
                    $"DRATELIO Sessions ({m_sourceName})",
                    m_oaeSession.Notes.RawNotesToFlowDocument(),
                    null,
                    new[] { MeasurementCategory },
                    m_oaeSession.CreateDate);
                Model.UpdateDate = m_oaeSession.UpdateDate;
                Model.CreateTest(testData.Name, commonTestData.GetEarSide().ToEarSideId(), commonTestData.GetStatus().ToStatusId(), testData.ToBytes(MessageLogger.Instance));
                Model.SaveSync(false);
                MessageLogger.Log(LevelEnum.Info, GetType(), $"Save session with ID {Model.Id} created on {Model.CreateDate}.");
            }
            catch (Exception e)
            {
                NumberOfCorruptMeasurements++;
                MessageLogger.Log(LevelEnum.Error, GetType(), "Session has corrupt measurement(s).", e);
            }
        }

        /// <summary>
        /// Updates the preview from the tests of the session.
        /// </summary>
        /// <returns>true if the update was successful; otherwise false.</returns>
        public Task<bool> TryUpdatePreviewAsync()
        {
            return TryUpdateAsync(async () =>
            {
                Model.Image = await (m_createPreview?.Invoke(Model.Tests.Select(test => TestDataFactory.GetFromBytes(test.Data)).ToList()) ?? Task.FromResult(string.Empty));
                return Model.Image;
            }, "preview");
        }

        /// <summary>
        /// Updates the report from the session.
        /// </summary>
        /// <returns>true if the update was successful; otherwise false.</returns>
        public Task<bool> TryUpdateReportAsync()
        {
            return TryUpdateAsync(async () =>
            {
                Model.Report = await (m_generateReport?.Invoke(Model) ?? Task.FromResult(string.Empty));
                return Model.Report;
            }, "report");
        }

        /// <summary>
        /// Runs the update in the language of the general settings and saves the session when it gave
        /// a value. A session without tests is left as it is.
        /// </summary>
        private async Task<bool> TryUpdateAsync(Func<Task<string>> update, string name)
        {
            try
            {
                if (Model.Tests.Any())
                {
                    LanguageReader.Instance?.SetLanguage(SettingsManager.Get<GeneralSettings>().Language);
                    if (!string.IsNullOrEmpty(await update()))
                    {
                        MessageLogger.Log(LevelEnum.Info, GetType(), $"Update {name} of session with ID {Model.Id}.");
                        Model.SaveSync(false);
                    }
                }

                return true;
            }
            catch (OutOfMemoryException e)
            {
                MessageLogger.Log(LevelEnum.Error, GetType(), $"Cannot generate a session {name}.", e);
                throw;
            }
            catch (Exception e)
            {
                MessageLogger.Log(LevelEnum.Error, GetType(), $"Cannot generate a session {name}.", e);
                return false;
            }
            finally
            {
                LanguageReader.Instance?.SetLanguage(LanguageEnum.English);
            }
        }

        /// <summary>
        /// Releases resources.
        /// </summary>
        public void Release()
        {
            m_oaeSession = null;
            m_sourceName = null;
            m_createNewSession = null;
            m_createPreview = null;
            m_generateReport = null;
            Model = null;
        }
    }
}
