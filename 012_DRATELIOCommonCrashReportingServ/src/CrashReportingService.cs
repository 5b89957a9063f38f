/*
 * Sends a crash report as an analytics event named CRASHREPORT. SendAsync flattens the report into
 * a string dictionary through GetProperties, then passes it with a user ID and a session ID to a
 * ReportingService built from the subscription key and product version. IDs given to SendAsync
 * take precedence over those from the constructor's callbacks. Any exception raised while building
 * or sending is returned in the result tuple rather than thrown.
 */
using DRATELIO.Common.ReportingService;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATELIO.Common.CrashReportingService
{

    public class CrashReportingService : ICrashReportingService
    {

        /// <summary>
        /// The reporting service.
        /// </summary>
        private readonly IReportingService m_reportingService;

        /// <summary>
        /// User login ID.
        /// </summary>
        private readonly Func<string> m_userIdFunc;

        /// <summary>
        /// Active session ID.
        /// </summary>
        private readonly Func<string> m_sessionIdFunc;
        
        /// <summary>
        /// Initializes the crash reporting service.
        /// </summary>
        /// <param name="subscriptionKey">The API subscription key.</param>
        /// <param name="productVersion">The version of the calling application.</param>
        public CrashReportingService(string subscriptionKey, string productVersion, Func<string> userIdFunc, Func<string> sessionIdFunc)
        {
            this.m_reportingService = new ReportingService.ReportingService(subscriptionKey, productVersion);
            // Either callback may be null; SendAsync then sends a null ID unless the caller
            // supplies one.
            this.m_userIdFunc = userIdFunc;
            this.m_sessionIdFunc = sessionIdFunc;
        }

        public async Task<Tuple<bool, Exception>> SendAsync(CrashReport crashReport, string userId = null, string sessionId = null)
        {
            try
            {
                var properties = GetProperties(crashReport);
                // The callbacks run on every call, so they yield the current IDs. For example,
                // with userId null and m_userIdFunc returning "u1", "u1" is sent; if the callback
                // is also null, null is sent.
                return await m_reportingService.SendToAnalyticsAsync("CRASHREPORT", properties, userId ?? m_userIdFunc?.Invoke(), sessionId ?? m_sessionIdFunc?.Invoke());
            }
            catch (Exception ex)
            {
                // Callers get (false, exception) instead of a thrown error, including the
                // NullReferenceException that GetProperties raises when crashReport is null.
                return new Tuple<bool, Exception>(false, ex);
            }
        }

        private static IDictionary<string, string> GetProperties(CrashReport crashReport) {
            // Keys match the property names, and null values stay as null entries.
            return new Dictionary<string, string>
            {
                { "ErrorMessage",       crashReport.ErrorMessage },
                { "ExceptionType",      crashReport.ExceptionType },
                { "InnerException",     crashReport.InnerException },
                { "Source",             crashReport.Source },
                { "StackTrace",         crashReport.StackTrace },
                { "UserEmail",          crashReport.UserEmail },
                { "UserMessage",        crashReport.UserMessage },
                { "WindowsVersion",     crashReport.WindowsVersion },
                { "ApplicationName",    crashReport.ApplicationName },
                { "AssemblyName",       crashReport.AssemblyName },
                { "AssemblyVersion",    crashReport.AssemblyVersion },
                { "ServiceNumber",      crashReport.ServiceNumber }
            };
        }

    }

}
