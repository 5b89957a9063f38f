/*
 * Declares the date/time format string for one GDT version on a class or a property. Several can
 * be stacked, one per version. GdtAttributeExtensions picks the one that applies and prefers a
 * property's own attribute over its class's.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Attributes;

using System;
using DRATELIO.Common.TestData.FileIntegration.Interfaces;

/// <summary>
/// Gdt attribute for Date/Time formatting specifications.
/// </summary>
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
internal class GdtDateTimeFormatAttribute : Attribute, IGdtAttribute
{
    /// <summary>
    /// Gets the DateTimeFormat.
    /// </summary>
    public readonly string DateTimeFormat;

    /// <summary>
    /// Initializes a new instance of the <see cref="GdtDateTimeFormatAttribute"/> class.
    /// </summary>
    /// <param name="versionName">The version in which the key is to be used.</param>
    /// <param name="dateTimeFormat">The DateTimeFormat.</param>
    public GdtDateTimeFormatAttribute(string versionName, string dateTimeFormat)
    {
        // Must equal a name in GdtAttributeExtensions.AvailableVersions, or the attribute is never
        // selected.
        VersionName = versionName;
        DateTimeFormat = dateTimeFormat;
    }

    /// <inheritdoc/>
    public string VersionName { get; }
}
