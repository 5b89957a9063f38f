// Replacement for the analytics SDK's analyzer contract (Nuggets.Analytics.IAnalyzer), which NuGet
// does not serve here: the members that 034's Tracker forwards to.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Nuggets.Analytics
{
    public interface IAnalyzer
    {
        void TrackEvent(string action, string category, string label, int? value, bool nonInteraction,
            List<Tuple<string, string>> customProperties);

        void TrackTrace(string message, TraceEventType type);

        void TrackScreenView(string screenName);

        void TrackException(Exception exception, bool isFatal);
    }
}
