/*
 * Lists the GDT keys a class allows for one version and can be repeated per version. Because it
 * applies to classes only, the type-level lookup finds it and a property lookup never does.
 */
namespace DRATELIO.Common.TestData.FileIntegration.Attributes;

using System;
using DRATELIO.Common.TestData.FileIntegration.Interfaces;

/// <summary>
/// Gdt attribute for a set of allowed Keys.
/// </summary>
[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
internal class GdtMultipleAllowedKeys : Attribute, IGdtAttribute
{
    /// <summary>
    /// The Key.
    /// </summary>
    public readonly string[] Keys;

    /// <summary>
    /// Initializes a new instance of the <see cref="GdtMultipleAllowedKeys"/> class.
    /// </summary>
    /// <param name="versionName">The version in which the keys are to be used.</param>
    /// <param name="keys">The Keys.</param>
    public GdtMultipleAllowedKeys(string versionName, params string[] keys)
    {
        VersionName = versionName;
        // The params array is stored as given, so a call with no keys stores an empty array.
        Keys = keys;
    }

    /// <inheritdoc/>
    public string VersionName { get; }
}
