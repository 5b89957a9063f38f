// Stand-in for the maker's telemetry client (DRATELIO.Common.Tracking.Wpf.Tracker).
// The real client sends events, traces and exceptions to an analytics service; this one keeps
// them in memory: tracked items wait in Pending until Flush moves them to Sent and hands them to
// the telemetry collector, when one is set.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRATELIO.Common.Tracking.Wpf
{
    public class Tracker
    {
        private readonly ConcurrentQueue<string> m_pending = new ConcurrentQueue<string>();
        private readonly ConcurrentQueue<string> m_sent = new ConcurrentQueue<string>();

        public static Tracker Instance { get; } = new Tracker();

        /// <summary>Items tracked since the last Flush, oldest first.</summary>
        public IReadOnlyCollection<string> Pending => m_pending.ToArray();

        /// <summary>Items that Flush has sent, oldest first.</summary>
        public IReadOnlyCollection<string> Sent => m_sent.ToArray();

        /// <summary>Receives the items that Flush sends.</summary>
        public ApplicationInsightsTelemetryCollector TelemetryCollector { get; set; }

        /// <summary>Anonymous user id; the stand-in makes a new one each run.</summary>
        public string UserId { get; } = Guid.NewGuid().ToString();

        /// <summary>Id of this program run.</summary>
        public string SessionId { get; } = Guid.NewGuid().ToString();

        public void TrackEvent(string action, string category, string label, int? value = null, bool nonInteraction = false,
            List<Tuple<string, string>> additionalParameters = null)
        {
            var parameters = additionalParameters == null ? string.Empty
                : string.Join(";", additionalParameters.ConvertAll(p => p.Item1 + "=" + p.Item2));
            m_pending.Enqueue($"Event {category}/{action}: {label} [{value}] {parameters}");
        }

        public void TrackEvent(string action, string category, string label, List<Tuple<string, string>> properties, int? value = null,
            bool nonInteraction = false) => TrackEvent(action, category, label, value, nonInteraction, properties);

        public void TrackScreenView(string screenName)
        {
            m_pending.Enqueue($"Screen {screenName}");
        }

        public void TrackTrace(string message, TraceEventType type)
        {
            m_pending.Enqueue($"Trace {type}: {message}");
        }

        public void TrackTrace(string message) => TrackTrace(message, TraceEventType.Information);

        /// <summary>Tracks the end of the program run and sends what is pending.</summary>
        public void TrackApplicationExit()
        {
            m_pending.Enqueue("Application exit");
            Flush();
        }

        public void TrackException(Exception exception, bool isFatal)
        {
            m_pending.Enqueue($"Exception{(isFatal ? " (fatal)" : string.Empty)}: {exception}");
        }

        public void Flush()
        {
            while (m_pending.TryDequeue(out var item))
            {
                m_sent.Enqueue(item);
                TelemetryCollector?.Collect(item);
            }
        }
    }
}
