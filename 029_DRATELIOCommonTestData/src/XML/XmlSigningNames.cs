namespace DRATELIO.Common.TestData.XML
{
    /// <summary>
    /// Element names of the XML signature.
    /// </summary>
    internal static class XmlSigningNames
    {
        internal const string Signature = "Signature";
    }
}
