namespace DRATELIO.Common.TestData.FileIntegration.Enums;

/// <summary>
/// The GDT file encoding format.
/// </summary>
internal enum GdtFileFormatEnum
{
    /// <summary>
    /// ASCII.
    /// </summary>
    ASCII = 1,

    /// <summary>
    /// MS-DOS LATIN US.
    /// </summary>
    CP437 = 2,

    /// <summary>
    /// Microsoft LATIN 1.
    /// </summary>
    CP1252 = 3
}
