/*
 * Forwards analytics calls to an optional analyzer; with no analyzer every call does nothing,
 * which is how the default static instance behaves. Dispose disposes the analyzer only if it is
 * disposable and then drops it.
 */
using DRATELIO.SybeNo.Interface;
using Nuggets.Analytics;
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace DRATELIO.ViewModelsLib.Class
{
    public class Tracker : ITracker
    {
        /// <summary>
        ///     Default noop instance.
        /// </summary>
        public static ITracker Instance { get; set; } = new Tracker(null);


        #region Constructor

        public Tracker(IAnalyzer analyzer)
        {
            Analyzer = analyzer;
        }

        #endregion

        private IAnalyzer Analyzer { get; set; }


        public void TrackEvent(string action, string category, string label, int? value = null, bool nonInteraction = false, List<Tuple<string, string>> customProperties = null)
        {
            // With no analyzer, or after Dispose has dropped a disposable one, tracking is
            // silently skipped.
            Analyzer?.TrackEvent(action, category, label, value, nonInteraction, customProperties);
        }


        public void TrackTrace(string message, TraceEventType type)
        {
            Analyzer?.TrackTrace(message, type);
        }


        public void TrackScreenView(string screenName)
        {
            Analyzer?.TrackScreenView(screenName);
        }


        public void TrackException(Exception e, bool isFatal)
        {
            Analyzer?.TrackException(e, isFatal);
        }


        public void Dispose()
        {
            if (Analyzer is IDisposable disposableAnalyzer)
            {
                disposableAnalyzer.Dispose();
                // Clearing the reference turns later calls into no-ops instead of reaching a
                // disposed analyzer; a non-disposable analyzer stays attached.
                Analyzer = null;
            }
        }
    }
}
