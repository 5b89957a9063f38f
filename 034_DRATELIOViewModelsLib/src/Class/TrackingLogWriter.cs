/*
 * Sends log events to a WPF tracker. An event with an exception is tracked as an exception, a
 * fatal message as a critical trace and an error message as an error trace. Events at other levels
 * with no exception are ignored. Exceptions and fatal messages are flushed at once.
 */
using System.Diagnostics;
using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Common.Tracking.Wpf;

namespace DRATELIO.ViewModelsLib.Class
{
    public class TrackingLogWriter : LogWriter
    {
        private readonly Common.Tracking.Wpf.Tracker m_tracker;

        public TrackingLogWriter(Common.Tracking.Wpf.Tracker tracker)
        {
            m_tracker = tracker;
        }

        public override void Write(ILogEventArgs args)
        {
            if (args.Exception != null)
            {
                // The second argument is true only when the exception arrives at fatal level.
                m_tracker.TrackException(args.Exception, LogLevel.Fatal == args.Level);
                m_tracker.Flush();
            }
            else if (LogLevel.Fatal == args.Level)
            {
               m_tracker.TrackTrace(args.Message, TraceEventType.Critical);
               m_tracker.Flush();
            }
            else if (LogLevel.Error == args.Level)
            {
                m_tracker.TrackTrace(args.Message, TraceEventType.Error);
            }
        }
    }
}
