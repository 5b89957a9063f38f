// Stand-in for the maker's Windows information helper of the telemetry client
// (DRATELIO.Common.Tracking.Wpf.WindowsInfo): reads the operating system's name, UI language and
// .NET version, and tracks them.
using System.Globalization;
using System.Runtime.InteropServices;

namespace DRATELIO.Common.Tracking.Wpf
{
    public static class WindowsInfo
    {
        /// <summary>True when the operating system's UI language is Chinese.</summary>
        public static bool IsChinese => CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "zh";

        /// <summary>Name and version of the operating system.</summary>
        public static string LongName => $"{RuntimeInformation.OSDescription} ({RuntimeInformation.OSArchitecture})";

        /// <summary>The .NET runtime that runs the program.</summary>
        public static string InstalledDotNetFrameworkVersion => RuntimeInformation.FrameworkDescription;

        public static void TrackWindowsInfo(Tracker tracker)
        {
            tracker.TrackTrace($"Operating system: {LongName}");
            tracker.TrackTrace($"OS UI language: {CultureInfo.InstalledUICulture.Name}");
            tracker.TrackTrace($".NET version: {InstalledDotNetFrameworkVersion}");
        }
    }
}
