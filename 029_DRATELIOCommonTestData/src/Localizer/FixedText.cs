namespace DRATELIO.Common.TestData.Localizer
{
    /// <summary>
    /// Fixed text pieces that are not translated.
    /// </summary>
    public static class FixedText
    {
        public const string CommaSpace = ", ";
    }
}
