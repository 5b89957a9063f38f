namespace DRATELIO.Common.TestData
{
    /// <summary>
    /// Formats used when writing values into test data.
    /// </summary>
    public static class LocalizationConstants
    {
        /// <summary>
        /// Round-trip date format; <see cref="System.DateTimeOffset.Parse(string)"/> reads it back with its offset.
        /// </summary>
        public const string TemplateDateFormatted = "o";
    }
}
