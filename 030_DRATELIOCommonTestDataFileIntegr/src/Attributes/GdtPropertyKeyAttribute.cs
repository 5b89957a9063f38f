/*
 * Maps a property to its GDT key for one version, with an optional length limit. It can be
 * repeated per version and is resolved by GdtAttributeExtensions.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Attributes;

using System;
using DRATELIO.Common.TestData.FileIntegration.Interfaces;

/// <summary>
/// Gdt attribute for a specific property.
/// </summary>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
internal class GdtPropertyKeyAttribute : Attribute, IGdtAttribute
{
    /// <summary>
    /// The Key.
    /// </summary>
    public readonly string Key;

    /// <summary>
    /// The max length, correlating to the value.
    /// </summary>
    public int? MaxLength;

    /// <summary>
    /// Initializes a new instance of the <see cref="GdtPropertyKeyAttribute"/> class.
    /// </summary>
    /// <param name="versionName">The version in which the key is to be used.</param>
    /// <param name="key">The Key.</param>
    /// <param name="maxLength">The max length, correlating to the value.</param>
    public GdtPropertyKeyAttribute(string versionName, string key, int maxLength = 0)
    {
        // Must equal a name in AvailableVersions for the key to be selected.
        VersionName = versionName;
        Key = key;

        // A zero or negative maxLength leaves MaxLength null. A positive value is stored reduced
        // by 9, so 60 becomes 51.
        if (maxLength > 0)
        {
            MaxLength = maxLength - 9;
        }
    }

    /// <inheritdoc/>
    public string VersionName { get; }
}
