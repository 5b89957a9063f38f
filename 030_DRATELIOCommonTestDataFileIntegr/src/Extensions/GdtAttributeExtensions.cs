/*
 * Looks up version-dependent GDT attributes by reflection on a type or on one of its properties.
 * GetAttribute tries the named property first and falls back to the attributes on the type itself.
 * Both paths end in GetVersionConformAttribute, which picks the attribute for the highest known
 * version that is not above the requested one. An attribute binds to a version through
 * VersionName, which must equal one of the names in AvailableVersions.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Extensions;

using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using DRATELIO.Common.TestData.FileIntegration.Attributes;
using DRATELIO.Common.TestData.FileIntegration.Interfaces;

/// <summary>
/// <see cref="Type"/> extensions used for the gdt export.
/// </summary>
internal static class GdtAttributeExtensions
{
    public static Version Version21 = new(2, 1);
    public static Version Version30 = new(3, 0);
    public static Version Version31OrGreater = new(3, 1);

    /// <summary>
    /// Attributes are matched by these names, so a VersionName must be spelled exactly like a field
    /// name here, for example "Version30".
    /// </summary>
    public static readonly (string Name, Version Version)[] AvailableVersions =
    {
        (nameof(Version21), Version21),
        (nameof(Version30), Version30),
        (nameof(Version31OrGreater), Version31OrGreater)
    };

    /// <summary>
    /// Get a version conform <see cref="GdtPropertyKeyAttribute"/> from a type in the correct Version format.
    /// </summary>
    /// <param name="type">The host <see cref="Type"/> of the requested attribute.</param>
    /// <param name="version">The <see cref="Version"/> of the requested attribute.</param>
    /// <param name="propertyName">The name of the specific property.</param>
    /// <typeparam name="T">The targeted <see cref="IGdtAttribute"/>.</typeparam>
    /// <returns>The <see cref="GdtPropertyKeyAttribute"/>.</returns>
    public static T? GetAttribute<T>(this Type type, Version version, string propertyName)
        where T : Attribute, IGdtAttribute =>
        GetPropertyAttribute<T>(type, version, propertyName) ?? GetGlobalAttribute<T>(type, version);

    /// <summary>
    /// Get a version conform <see cref="IGdtAttribute"/> from a type in the correct Version format.
    /// </summary>
    /// <param name="type">The <see cref="Type"/> of the requested attribute.</param>
    /// <param name="version">The <see cref="Version"/> of the requested attribute.</param>
    /// <typeparam name="T">The targeted <see cref="IGdtAttribute"/>.</typeparam>
    /// <returns>The <see cref="IGdtAttribute"/>.</returns>
    public static T? GetGlobalAttribute<T>(this Type type, Version version)
        where T : Attribute, IGdtAttribute =>
            GetVersionConformAttribute<T>(type.GetCustomAttributes(typeof(T), false) as T[], version);

    /// <summary>
    /// Get a version conform <see cref="GdtPropertyKeyAttribute"/> from a property in the correct Version format.
    /// </summary>
    /// <param name="type">The <see cref="Type"/> in which the wanted attributes are contained.</param>
    /// <param name="version">The <see cref="Version"/> of the requested attribute.</param>
    /// <param name="propertyName">The name of the specific property.</param>
    /// <typeparam name="T">The targeted <see cref="IGdtAttribute"/>.</typeparam>
    /// <returns>The <see cref="GdtPropertyKeyAttribute"/>.</returns>
    /// <exception cref="Exception">The property with the provided name was not found.</exception>
    [SuppressMessage("ReSharper", "PossibleNullReferenceException")]
    private static T? GetPropertyAttribute<T>(Type type, Version version, string propertyName)
        where T : Attribute, IGdtAttribute
    {
        // Only public properties are found. An unknown name throws instead of falling back to the
        // type-level lookup.
        var prop = type.GetProperty(propertyName);

        if (prop == null)
        {
            throw new Exception($"Invalid PropertyName '{propertyName}' for Type '{type}'");
        }

        return GetVersionConformAttribute<T>(prop.GetCustomAttributes(typeof(T), false) as T[], version);
    }

    /// <summary>
    /// Get the version conform attribute from the provided attributes.
    /// </summary>
    /// <param name="attributes">The attributes to choose from.</param>
    /// <param name="targetVersion">The version to check conformance with.</param>
    /// <typeparam name="T">The targeted <see cref="IGdtAttribute"/>.</typeparam>
    /// <returns>The version conform <see cref="IGdtAttribute"/>.</returns>
    private static T? GetVersionConformAttribute<T>(T[]? attributes, Version targetVersion)
        where T : Attribute, IGdtAttribute
    {
        // When there are no attributes of type T the result is null, which makes GetAttribute fall
        // back to the type-level attributes.
        if (attributes == null || !attributes.Any())
        {
            return default;
        }

        {
            // Walks the candidate versions from newest to oldest, keeping only those not above the
            // target. For target 3.0 it tries Version30, then Version21. For 4.0 it starts at
            // Version31OrGreater. For 2.0 no version qualifies and the result is null.
            foreach (var supportedVersion in AvailableVersions.Where(v => v.Version <= targetVersion)
                         .OrderByDescending(v => v.Version))
            {
                // Names are compared ordinally and case-sensitively; if several attributes share a
                // name, the first one returned by reflection wins.
                var matchingAttribute = attributes.FirstOrDefault(s => s.VersionName.Equals(supportedVersion.Name));

                if (matchingAttribute != null)
                {
                    return matchingAttribute;
                }
            }
        }

        return default;
    }
}
