/*
 * Attributes that attach per-GDT-version metadata to a class or its properties: a field key with
 * an optional length limit, a date/time format, and a set of allowed keys. Each attribute carries
 * a VersionName. The extension methods choose the attribute that applies to a target version. A
 * property-level attribute wins over a class-level one. Among several attributes, the one for the
 * highest available version not above the target is used.
 */
using System;
using System.Linq;
using System.Reflection;

namespace DRATELIO.Integration.Gdt
{
  [AttributeUsage(AttributeTargets.Property, AllowMultiple = true)]
  public class GdtPropertyKeyAttribute : Attribute, IGdtAttribute
  {
    #region Members

    public readonly string Key;
    public int? MaxLength;

    #endregion

    #region Constructors

    /// <summary>
    /// A positive maxLength is stored reduced by 9, so 60 becomes 51. Zero or a negative value
    /// leaves MaxLength null.
    /// </summary>
    public GdtPropertyKeyAttribute(string versionName, string key, int maxLength = 0)
    {
      this.VersionName = versionName;
      this.Key = key;
      if (maxLength > 0)
      {
        this.MaxLength = maxLength - 9;
      }
    }

    #endregion

    #region Properties

    public string VersionName { get; }

    #endregion
  }

  [AttributeUsage(AttributeTargets.Class | AttributeTargets.Property, AllowMultiple = true)]
  public class GdtDateTimeFormatAttribute : Attribute, IGdtAttribute
  {
    #region Members

    public readonly string DateTimeFormat;

    #endregion

    #region Constructors

    public GdtDateTimeFormatAttribute(string versionName, string dateTimeFormat)
    {
      this.VersionName = versionName;
      this.DateTimeFormat = dateTimeFormat;
    }

    #endregion

    #region Properties

    public string VersionName { get; }

    #endregion
  }

  [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
  public class GdtMultipleAllowedKeys : Attribute, IGdtAttribute
  {
    #region Members

    public readonly string[] Keys;

    #endregion

    #region Constructors

    public GdtMultipleAllowedKeys(string versionName, params string[] keys)
    {
      this.VersionName = versionName;
      this.Keys = keys;
    }

    #endregion

    #region Properties

    public string VersionName { get; }

    #endregion
  }

  public static class GdtAttributeExtensions
  {
    #region Methods

    /// <summary>
    /// Tries the named property first and falls back to the class-level attribute. An unknown
    /// property name throws before the fallback is reached.
    /// </summary>
    public static T GetAttribute<T>(this Type type, Version version, string propertyName) where T : Attribute, IGdtAttribute
    {
      T propertyAttribute = GetPropertyAttribute<T>(type, version, propertyName);

      return propertyAttribute ?? type.GetGlobalAttribute<T>(version);
    }

    public static T GetGlobalAttribute<T>(this Type type, Version version) where T : Attribute, IGdtAttribute
    {
      // With inherit set to false, only attributes declared directly on this type are considered.
      T[] gdtAttributes = type.GetCustomAttributes(typeof(T), false) as T[];

      return GetVersionConformAttribute(gdtAttributes, version);
    }

    private static T GetPropertyAttribute<T>(Type type, Version version, string propertyName) where T : Attribute, IGdtAttribute
    {
      PropertyInfo propertyInfo = type.GetProperty(propertyName);
      if (propertyInfo == null)
        throw new Exception($"Invalid PropertyName '{propertyName}' for Type '{type}'");

      T[] gdtAttributes = propertyInfo.GetCustomAttributes(typeof(T), false) as T[];

      return GetVersionConformAttribute(gdtAttributes, version);
    }

    /// <summary>
    /// Walks XGdt.AvailableVersions from the target downward and returns the first attribute whose
    /// VersionName equals that version's Name. For example, if versions 2.1 and 3.0 are available
    /// and the target is 2.5, only the 2.1 attribute can match. Returns null when nothing matches
    /// or the array is empty.
    /// </summary>
    private static T GetVersionConformAttribute<T>(T[] attributes, Version targetVersion) where T : Attribute, IGdtAttribute
    {
      if (attributes == null || !attributes.Any())
        return default;

      foreach (var supportedVersion in XGdt.AvailableVersions.Where(v => v.Version <= targetVersion).OrderByDescending(v => v.Version))
      {
        T attribute = attributes.FirstOrDefault(s => s.VersionName.Equals(supportedVersion.Name));

        if (attribute != null)
          return attribute;
      }

      return default;
    }
    #endregion
  }
}
