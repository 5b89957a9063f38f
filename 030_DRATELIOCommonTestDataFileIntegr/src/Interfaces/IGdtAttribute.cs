namespace DRATELIO.Common.TestData.FileIntegration.Interfaces;

/// <summary>
/// Base interface for the gdt attribute's version handling.
/// </summary>
internal interface IGdtAttribute
{
    /// <summary>
    /// Gets the version name.
    /// </summary>
    public string VersionName { get; }
}
