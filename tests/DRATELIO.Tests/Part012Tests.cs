/*
 * Sends one crash report through CrashReportingService and reads it back from the static
 * ReportingService.Received list; since other sends can land there too, a fresh Guid in
 * ErrorMessage picks out this test's entry.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.CrashReportingService;
using DRATELIO.Common.ReportingService;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part012Tests
    {
        [Fact]
        public async Task SendAsync_DeliversEveryReportFieldAndTheIds()
        {
            var marker = Guid.NewGuid().ToString();
            // The user and session ids come from these two functions, but the sessionId argument
            // of SendAsync is expected to win over the function's "session-1".
            var service = new CrashReportingService("key-1", "2.3.4", () => "user-1", () => "session-1");

            var (success, exception) = await service.SendAsync(new CrashReport
            {
                ErrorMessage = marker,
                ExceptionType = "System.InvalidOperationException",
                StackTrace = "at Foo()",
                WindowsVersion = "Windows 10",
                ServiceNumber = "SN42"
            }, sessionId: "session-2");

            Assert.True(success);
            Assert.Null(exception);
            var received = ReportingService.Received.Single(e => e.Properties["ErrorMessage"] == marker);
            Assert.Equal("CRASHREPORT", received.EventName);
            Assert.Equal("key-1", received.SubscriptionKey);
            Assert.Equal("2.3.4", received.ProductVersion);
            Assert.Equal("user-1", received.UserId);
            Assert.Equal("session-2", received.SessionId);
            Assert.Equal("System.InvalidOperationException", received.Properties["ExceptionType"]);
            Assert.Equal("SN42", received.Properties["ServiceNumber"]);
            // Twelve properties are expected although only five are set here, so the service adds
            // the rest itself.
            Assert.Equal(12, received.Properties.Count);
        }
    }
}
