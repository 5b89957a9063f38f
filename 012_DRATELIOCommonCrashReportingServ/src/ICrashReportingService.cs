using System;
using System.Threading.Tasks;

namespace DRATELIO.Common.CrashReportingService
{

    public interface ICrashReportingService
    {

        /// <summary>
        /// Sends a crash report to the centralized analytics endpoint.
        /// </summary>
        /// <param name="crashReport">The crash report to send.</param>
        /// <param name="userId">User's login ID.</param>
        /// <param name="sessionId">User's active session ID.</param>
        Task<Tuple<bool, Exception>> SendAsync(CrashReport crashReport, string userId = null, string sessionId = null);

    }

}
