/*
 * Catches the unhandled exceptions of a WPF program: for each one it shows the crash window, then
 * sends a crash report through the crash reporting service. The service is made only when the
 * first crash is reported, so setting up crash handling at start-up opens no connection.
 */
using System;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using DRATELIO.Common.CrashReporting.Wpf.Classes;
using DRATELIO.Common.CrashReportingService;

namespace DRATELIO.Common.CrashReporting.Wpf
{
    public class CrashManager
    {
        private static CrashManager m_instance;

        private ICrashReportingService m_crashReportingService;
        private string m_instrumentationKey;
        private string m_applicationName;
        private string m_applicationVersion;
        private Func<string> m_userIdFunc;
        private Func<string> m_sessionIdFunc;
        private bool m_exitAfterCrash;
        private int m_exitCode;
        private int m_reporting;

        public static CrashManager Instance => m_instance ??= new CrashManager();

        /// <summary>
        /// Makes the window shown for a crash; its DataContext is the crash report.
        /// </summary>
        public Func<Window> NewReportCrashWindow { get; set; }

        public void InitializeErrorHandlingDeferred(string instrumentationKey, string applicationName, string applicationVersion,
            Func<string> userIdFunc, Func<string> sessionIdFunc, bool exitAfterCrash, int exitCode)
        {
            m_instrumentationKey = instrumentationKey;
            m_applicationName = applicationName;
            m_applicationVersion = applicationVersion;
            m_userIdFunc = userIdFunc;
            m_sessionIdFunc = sessionIdFunc;
            m_exitAfterCrash = exitAfterCrash;
            m_exitCode = exitCode;

            AppDomain.CurrentDomain.UnhandledException += (sender, args) => Report(args.ExceptionObject as Exception);
            if (Application.Current != null)
            {
                Application.Current.DispatcherUnhandledException += OnDispatcherUnhandledException;
            }
        }

        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs args)
        {
            Report(args.Exception);
            args.Handled = true;
        }

        private void Report(Exception exception)
        {
            // A crash while a report is under way is not reported again.
            if (exception == null || Interlocked.Exchange(ref m_reporting, 1) == 1)
            {
                return;
            }

            try
            {
                CrashReport crashReport = CreateReport(exception);
                ShowCrashWindow(crashReport);

                m_crashReportingService ??= new CrashReportingService.CrashReportingService(m_instrumentationKey, m_applicationVersion, m_userIdFunc, m_sessionIdFunc);
                // Sent from the thread pool, so the wait cannot block the send's continuation on the UI thread.
                Task.Run(() => m_crashReportingService.SendAsync(crashReport)).Wait();
            }
            finally
            {
                Interlocked.Exchange(ref m_reporting, 0);
            }

            if (m_exitAfterCrash)
            {
                Environment.Exit(m_exitCode);
            }
        }

        private void ShowCrashWindow(CrashReport crashReport)
        {
            Dispatcher dispatcher = Application.Current?.Dispatcher;
            if (NewReportCrashWindow == null || dispatcher == null || dispatcher.HasShutdownStarted)
            {
                return;
            }

            dispatcher.Invoke(() =>
            {
                Window window = NewReportCrashWindow();
                window.DataContext = crashReport;
                window.ShowDialog();
            });
        }

        private CrashReport CreateReport(Exception exception)
        {
            string windowsVersion;
            try
            {
                windowsVersion = OsHelper.GetWindowsVersion();
            }
            catch (Exception)
            {
                windowsVersion = Properties.Strings.UnknownWindowsVersion;
            }

            return new CrashReport
            {
                ErrorMessage = exception.Message,
                ExceptionType = exception.GetType().FullName,
                InnerException = exception.InnerException?.ToString(),
                Source = exception.Source,
                StackTrace = exception.StackTrace,
                WindowsVersion = windowsVersion,
                ApplicationName = m_applicationName,
                AssemblyName = Assembly.GetEntryAssembly()?.GetName().Name,
                AssemblyVersion = m_applicationVersion
            };
        }
    }
}
