// Stand-in for the maker's telemetry collector (DRATELIO.Common.Tracking.ApplicationInsightsTelemetryCollector).
// The real collector sends the items of the telemetry client to an analytics service under an
// instrumentation key; this one keeps them in memory, each marked with the key and the program version.
using System.Collections.Concurrent;
using System.Collections.Generic;
using DRATELIO.Common.Tracking.Wpf;

namespace DRATELIO.Common.Tracking
{
    public class ApplicationInsightsTelemetryCollector
    {
        private readonly ConcurrentQueue<string> m_collected = new ConcurrentQueue<string>();
        private readonly string m_instrumentationKey;
        private readonly string m_version;

        public ApplicationInsightsTelemetryCollector(string instrumentationKey, string version, WpfEnvironment environment)
        {
            m_instrumentationKey = instrumentationKey;
            m_version = version;
        }

        /// <summary>Items collected so far, oldest first.</summary>
        public IReadOnlyCollection<string> Collected => m_collected.ToArray();

        public void Collect(string item)
        {
            m_collected.Enqueue($"[{m_instrumentationKey} {m_version}] {item}");
        }
    }
}
