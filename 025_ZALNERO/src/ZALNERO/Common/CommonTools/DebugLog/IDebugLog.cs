/*
 * Leveled debug log: entries carry an int level, are read back as pairs or as one string, and are
 * announced by two events.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.DebugLog
{
    public interface IDebugLog
    {
        int MaxEntryCount { get; set; }

        int DebugLevel { get; set; }

        void AddLogEntry(int level, string entry);
        string GetLog();

        IEnumerable<Tuple<int, string>> Entries { get; }

        event Action<int, string> EntryAdded;
        event Action LogChanged;

        void Clear();
    }
}
