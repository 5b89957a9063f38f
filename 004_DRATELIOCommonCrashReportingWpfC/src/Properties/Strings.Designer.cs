namespace DRATELIO.Common.CrashReporting.Wpf.Properties
{
    using System.Globalization;
    using System.Resources;

    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings.
    /// </summary>
    internal class Strings
    {
        private static ResourceManager resourceMan;

        internal static ResourceManager ResourceManager =>
            resourceMan ??= new ResourceManager("DRATELIO.Common.CrashReporting.Wpf.Properties.Strings", typeof(Strings).Assembly);

        internal static CultureInfo Culture { get; set; }

        /// <summary>
        ///   Looks up a localized string similar to Unknown Windows version.
        /// </summary>
        internal static string UnknownWindowsVersion => ResourceManager.GetString("UnknownWindowsVersion", Culture);
    }
}
