// Stand-in for the maker's feedback service client (DRATELIO.Common.FeedbackReportingService).
// The real client sends a user's rating and comment to a web endpoint; this one keeps every
// feedback it receives in memory, so that a caller (or a test) can read back what was sent.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace DRATELIO.Common.FeedbackReportingService
{
    public interface IFeedbackReportingService
    {
        Task<(bool success, Exception exception)> SendAsync(int rating, string comment);
    }

    public class FeedbackReportingService : IFeedbackReportingService
    {
        private readonly ConcurrentQueue<Tuple<int, string>> m_received = new ConcurrentQueue<Tuple<int, string>>();

        /// <summary>Every feedback received so far (rating, comment), oldest first.</summary>
        public IReadOnlyCollection<Tuple<int, string>> Received => m_received.ToArray();

        public Task<(bool success, Exception exception)> SendAsync(int rating, string comment)
        {
            m_received.Enqueue(Tuple.Create(rating, comment));
            return Task.FromResult<(bool, Exception)>((true, null));
        }
    }
}
