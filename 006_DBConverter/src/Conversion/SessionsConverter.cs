/*
 * Converts the session head rows of one patient into session view models: each row gets a new
 * SessionViewModel that converts it into a session of the target database.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Documents;
using DBConverter.ViewModels;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Enums;
using DratelioDatabase;
using SELDAVEX.Common.DatabaseInterface;

namespace DBConverter.Conversion
{
    /// <summary>
    /// Holds the shared database and the three delegates, and hands all of them to each session
    /// view model it creates.
    /// </summary>
    public class SessionsConverter
    {
        private readonly DratelioDb m_dratelioDb;
        private readonly Func<ISession, Task<string>> m_generateReport;
        /// <summary>
        /// Passed through unchanged; SessionViewModel decides when to call it to create the target
        /// session.
        /// </summary>
        private readonly Func<string, FlowDocument, string, IEnumerable<MeasurementCategory>, ISession> m_createNewSession;
        private readonly Func<IEnumerable<ITestData>, Task<string>> m_createPreview;
        private readonly IEnumerable<DataRow> m_headInfosOfSessions;

        /// <param name="headInfosOfSessions">The head rows of the sessions (DratelioDb.GetSessions).</param>
        public SessionsConverter(
            DratelioDb dratelioDb,
            Func<ISession, Task<string>> generateReport,
            Func<string, FlowDocument, string, IEnumerable<MeasurementCategory>, ISession> createNewSession,
            Func<IEnumerable<ITestData>, Task<string>> createPreview,
            IEnumerable<DataRow> headInfosOfSessions)
        {
            m_dratelioDb = dratelioDb;
            m_generateReport = generateReport;
            m_createNewSession = createNewSession;
            m_createPreview = createPreview;
            // Null head rows become an empty sequence, so ConvertSessionsData then returns an
            // empty list.
            m_headInfosOfSessions = headInfosOfSessions ?? Enumerable.Empty<DataRow>();
        }

        public IList<SessionViewModel> ConvertSessionsData()
        {
            // ToList makes the conversion run at once, one session after another in row order,
            // rather than when the list is enumerated.
            return m_headInfosOfSessions.Select(headInfoOfSession =>
            {
                // Each session gets a fresh view model, so no conversion state passes from one
                // session to the next.
                var sessionViewModel = new SessionViewModel(m_dratelioDb, m_generateReport, m_createNewSession, m_createPreview);
                sessionViewModel.ConvertSessionData(headInfoOfSession);
                return sessionViewModel;
            }).ToList();
        }
    }
}
