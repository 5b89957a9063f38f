// Stand-in for the maker's analytics/reporting service client (DRATELIO.Common.ReportingService).
// The real client sends events to a web endpoint; this one keeps every event it receives in memory,
// so that a caller (or a test) can read back what was sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATELIO.Common.ReportingService
{
    public interface IReportingService
    {
        Task<Tuple<bool, Exception>> SendToAnalyticsAsync(string eventName, IDictionary<string, string> properties, string userId, string sessionId);
    }

    /// <summary>One event as the service received it.</summary>
    public class ReportedEvent
    {
        public string SubscriptionKey { get; set; }
        public string ProductVersion { get; set; }
        public string EventName { get; set; }
        public IDictionary<string, string> Properties { get; set; }
        public string UserId { get; set; }
        public string SessionId { get; set; }
    }

    public class ReportingService : IReportingService
    {
        private static readonly ConcurrentQueue<ReportedEvent> s_received = new ConcurrentQueue<ReportedEvent>();

        private readonly string m_subscriptionKey;
        private readonly string m_productVersion;

        public ReportingService(string subscriptionKey, string productVersion)
        {
            m_subscriptionKey = subscriptionKey;
            m_productVersion = productVersion;
        }

        /// <summary>Every event received so far, oldest first.</summary>
        public static IReadOnlyCollection<ReportedEvent> Received => s_received.ToArray();

        public Task<Tuple<bool, Exception>> SendToAnalyticsAsync(string eventName, IDictionary<string, string> properties, string userId, string sessionId)
        {
            s_received.Enqueue(new ReportedEvent
            {
                SubscriptionKey = m_subscriptionKey,
                ProductVersion = m_productVersion,
                EventName = eventName,
                Properties = new Dictionary<string, string>(properties),
                UserId = userId,
                SessionId = sessionId
            });
            return Task.FromResult(new Tuple<bool, Exception>(true, null));
        }
    }
}
