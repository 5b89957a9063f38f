/*
 * Forwards exceptions from three sources (the AppDomain, the WPF dispatcher and unobserved tasks)
 * either to one static event or to log actions supplied by the caller. Every Activate call adds
 * handlers and none removes them, so activating twice reports each exception twice. The dispatcher
 * hooks need Application.Current to exist.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace DRATELIO.SybeNo.Wpf
{
    public static class ExceptionHandler
    {
        public static event Action<object, Exception> ExceptionUnhandled;

        public static void ActivateEventRaising()
        {
            // ExceptionObject need not be an Exception; the as-cast then passes null.
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                RaiseEvent(s, e.ExceptionObject as Exception);

            // Handled stays unset, so the dispatcher's default handling still follows.
            Application.Current.DispatcherUnhandledException += (s, e) =>
                RaiseEvent(s, e.Exception);

            TaskScheduler.UnobservedTaskException += (s, e) =>
                RaiseEvent(s, e.Exception);
        }

        public static void ActivateUnhandledExceptionLogging(Action<Exception> logAction)
        {
            AppDomain.CurrentDomain.UnhandledException += (s, e) =>
                logAction?.Invoke(e.ExceptionObject as Exception);
        }

        public static void ActivateDispatcherUnhandledExceptionLogging(Action<Exception> logAction)
        {
            Application.Current.DispatcherUnhandledException += (s, e) =>
                logAction?.Invoke(e.Exception);
        }

        public static void ActivateUnobservedTaskExceptionLogging(Action<Exception> logAction)
        {
            TaskScheduler.UnobservedTaskException += (s, e) => logAction?.Invoke(e.Exception);
        }

        public static void ActivateFirstChanceExceptionLogging(Action<Exception> logAction)
        {
            // This fires for every thrown exception, even ones caught later.
            AppDomain.CurrentDomain.FirstChanceException += (s, e) =>
                logAction?.Invoke(e.Exception);
        }

        /// <summary>
        /// With no subscribers, the exception is dropped silently.
        /// </summary>
        private static void RaiseEvent(object sender, Exception e) =>
            ExceptionUnhandled?.Invoke(sender, e);
    }
}
