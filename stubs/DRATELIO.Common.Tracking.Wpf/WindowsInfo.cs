// Stand-in for the maker's Windows information helper of the telemetry client
// (DRATELIO.Common.Tracking.Wpf.WindowsInfo): reads the operating system's UI language.
using System.Globalization;

namespace DRATELIO.Common.Tracking.Wpf
{
    public static class WindowsInfo
    {
        /// <summary>True when the operating system's UI language is Chinese.</summary>
        public static bool IsChinese => CultureInfo.InstalledUICulture.TwoLetterISOLanguageName == "zh";
    }
}
