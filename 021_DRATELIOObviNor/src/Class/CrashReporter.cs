/*
 * Sets up crash handling through CrashManager, showing CrashReportDialog for a crash and linking
 * reports to the tracker's user and session. The shorter Init overload takes the application name
 * and version from ApplicationInfo.
 */
namespace DRATELIO.ObviNor.Class
{
    public class CrashReporter
    {
        private CrashReporter(string instrumentationKey, string applicationName, string applicationVersion)
        {
            DRATELIO.Common.CrashReporting.Wpf.CrashManager.Instance.NewReportCrashWindow = () => new DRATELIO.ObviNor.Windows.CrashReportDialog();
            // The user and session ids are passed as lambdas, so they are read each time the
            // lambdas are invoked rather than at Init, and they yield null while Tracker.Instance
            // is null.
            DRATELIO.Common.CrashReporting.Wpf.CrashManager.Instance.InitializeErrorHandlingDeferred(instrumentationKey, applicationName, applicationVersion, () => DRATELIO.Common.Tracking.Wpf.Tracker.Instance?.UserId, () => DRATELIO.Common.Tracking.Wpf.Tracker.Instance?.SessionId, true, -1);
        }

        public static void Init(string instrumentationKey) => Init(instrumentationKey, DRATELIO.SybeNo.Class.ApplicationInfo.PathFriendlyName, DRATELIO.SybeNo.Class.ApplicationInfo.BuildVersion);

        public static void Init(string instrumentationKey, string applicationName, string applicationVersion)
        {
            CrashReporter reporter = new CrashReporter(instrumentationKey, applicationName, applicationVersion);
        }
    }
}
