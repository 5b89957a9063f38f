/*
 * Holds one crash report as twelve settable string properties; CrashReportingService copies each
 * of them into a string dictionary under its own name before sending.
 */
namespace DRATELIO.Common.CrashReportingService
{
    public class CrashReport
    {
        #region Crash report properties

        /// <summary>
        /// Nothing here is required or validated, so an unset property stays null.
        /// </summary>
        public string ErrorMessage { get; set; }

        public string ExceptionType { get; set; }

        public string InnerException { get; set; }

        public string Source { get; set; }

        public string StackTrace { get; set; }

        public string UserEmail { get; set; }

        public string UserMessage { get; set; }

        public string WindowsVersion { get; set; }

        public string ApplicationName { get; set; }

        public string AssemblyName { get; set; }

        public string AssemblyVersion { get; set; }

        public string ServiceNumber { get; set; }

        #endregion
    }

}
