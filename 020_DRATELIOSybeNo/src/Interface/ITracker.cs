/*
 * Contract for sending analytics events, traces, screen views and exceptions; implementations are
 * disposable.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRATELIO.SybeNo.Interface
{
    public interface ITracker : IDisposable
    {
        /// <summary>
        /// The value is nullable, and extra properties are passed as name/value string pairs.
        /// </summary>
        void TrackEvent(string action, string category, string label, int? value = null, bool nonInteraction = false, List<Tuple<string, string>> customProperties = null);
        void TrackTrace(string message, TraceEventType type);
        void TrackScreenView(string screenName);

        void TrackException(Exception e, bool isFatal);
    }
}
