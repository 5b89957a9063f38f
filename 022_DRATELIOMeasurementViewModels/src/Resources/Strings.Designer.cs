namespace DRATELIO.MeasurementViewModels.Resources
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
            resourceMan ??= new ResourceManager("DRATELIO.MeasurementViewModels.Resources.Strings", typeof(Strings).Assembly);

        internal static CultureInfo Culture { get; set; }

        internal static string Left => ResourceManager.GetString("Left", Culture);

        internal static string Right => ResourceManager.GetString("Right", Culture);

        internal static string TympanometryPressure => ResourceManager.GetString("TympanometryPressure", Culture);
    }
}
