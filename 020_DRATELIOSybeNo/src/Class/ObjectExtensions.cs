/*
 * Reflection helpers that read, write and merge properties by name on objects whose type is known
 * only at run time. The read and write helpers catch reflection errors and return null or false
 * instead. MergeProperties uses GetPropertyType and GetPropertyValue to copy each non-null public
 * property into a same-named property of the same type on the target.
 */
namespace DRATELIO.SybeNo.Class
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Reflection;

  public static class ObjectExtensions
  {
    public static Type GetPropertyType(this object obj, string propertyName, bool searchPrivate = false)
    {
      if (obj == null) return null;

      if (string.IsNullOrEmpty(propertyName)) return null;

      // Static properties are included, so a static property with the name is also found through
      // an instance.
      BindingFlags flags = BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static;
      if (searchPrivate)
        flags |= BindingFlags.NonPublic;

      // An unknown name gives null, as does a null object or an empty name.
      return obj.GetType().GetProperty(propertyName, flags)?.PropertyType;
    }

    public static object GetPropertyValue(this object obj, string propertyName)
    {
      if (obj == null) return null;
      var type = obj.GetType();
      // Objects whose run-time type name is exactly this string are never read and always give
      // null.
      if ("IA.Database.AtlasDatabase.File" == type.ToString()) return null;
      try
      {
        // Only public properties are searched and the first one with the name wins. An exception
        // from the getter gives null.
        return type.GetProperties()
          .FirstOrDefault(pi => pi.Name == propertyName)?
          .GetValue(obj, null);
      }
      catch (Exception)
      {
        return null;
      }
    }

    public static IEnumerable<T> GetPropertyValues<T>(this object obj)
    {
      if (obj == null) return null;
      var type = obj.GetType();
      try
      {
        // Only the exact type matches. With T as int, properties of type int? or object are left
        // out.
        return type.GetProperties()
          .Where(pi => pi.PropertyType == typeof(T))
          .Select(pi => (T)pi.GetValue(obj, null))
          .ToList();
      }
      catch (Exception)
      {
        return null;
      }
    }

    /// <summary>
    /// Sets a property by property name using reflection.
    /// </summary>
    /// <param name="obj">targeted object of interest</param>
    /// <param name="propertyName">name of property as per PropertyInfo argument</param>
    /// <param name="propertyValue">value to set to the property argument.</param>
    /// <returns>true if the property was found, is writable and was set, otherwise false</returns>
    public static bool SetPropertyValue(this object obj, string propertyName, object propertyValue)
    {
      if (obj == null)
        return false;

      try
      {
        // Only public properties are searched. An unknown name, a property with no setter or a
        // value of the wrong type all give false.
        PropertyInfo property = obj.GetType().GetProperties()
          .FirstOrDefault(pi => pi.Name == propertyName);

        if (property?.CanWrite == true)
        {
          property.SetValue(obj, propertyValue);
          return true;
        }
      }
      catch (Exception)
      {
        // ignored
      }

      return false;
    }

    /// <summary>
    /// Merges the non-null property values of the given object into the targeted object.
    /// </summary>
    /// <param name="fromObj">object from</param>
    /// <param name="toObj">object to</param>
    /// <returns>toObj as object type</returns>
    public static object MergeProperties(this object fromObj, object toObj)
    {
      // Returns null instead of toObj when either side is null.
      if (fromObj == null || toObj == null)
        return null;

      PropertyInfo[] fromInfo = fromObj.GetType().GetProperties();
      PropertyInfo[] toInfo = toObj.GetType().GetProperties();

      foreach (PropertyInfo fromI in fromInfo)
      {
        PropertyInfo toI = toInfo.FirstOrDefault(to => to.Name == fromI.Name);
        if ((PropertyInfo)null == toI)
          continue;

        Type fromType = fromObj.GetPropertyType(fromI.Name);
        if ((Type)null == fromType)
          continue;

        Type toType = toObj.GetPropertyType(toI.Name);
        if ((Type)null == toType)
          continue;

        // The types must be identical. An int source is not copied to a long or int? target.
        if (fromType != toType)
          continue;

        var value = fromObj.GetPropertyValue(fromI.Name);
        // Null source values are skipped, so the target keeps its existing values instead of
        // having them cleared.
        if (value == null)
          continue;

        if (toI.CanWrite)
          toI.SetValue(toObj, fromObj.GetPropertyValue(fromI.Name));
      }

      return toObj;
    }
  }
}
