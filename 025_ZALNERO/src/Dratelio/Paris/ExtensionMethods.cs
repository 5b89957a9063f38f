/*
 * Small general extensions: rounding to int, clamping, subset and element-wise list checks, and a
 * reflection-based deep copy. Clone<T> makes a new T and copies each writable property and each
 * instance field through CloneIfNecessary. CloneIfNecessary leaves value types, strings and nulls
 * as they are. For any other value, GetCloneMethod finds the matching public Clone overload, which
 * is then invoked, so nested objects, lists and dictionaries are copied recursively.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Dratelio.Paris
{
    public static class ExtensionMethods
    {
        /// <summary>
        /// Rounds the value to the nearest integer, halves are rounded away from zero.
        /// E.g.:
        /// 999.5.Round() will be 1000
        /// </summary>
        public static int Round(this double @this)
        {
            // Adding ±0.5 and then casting, which truncates toward zero, rounds halves away from
            // zero: 2.5 gives 3.0 and then 3, -2.5 gives -3.0 and then -3, and 2.4 gives 2.9 and
            // then 2.
            return (int)(@this + (Math.Sign(@this) * 0.5));
        }

        /// <summary>
        /// Returns true if every element is contained in the given enumerable.
        /// </summary>
        public static bool IsSubsetOf<T>(this IEnumerable<T> @this, IEnumerable<T> enumerable)
        {
            // Each element triggers a linear scan of the other sequence. An empty source yields
            // true, and duplicates are not counted, so {1, 1} is a subset of {1}.
            return @this.All(enumerable.Contains);
        }

        public static int LimitToRange(this int value, int minimum, int maximum)
        {
            // Because the value is raised to minimum first and then capped at maximum, maximum
            // wins when minimum exceeds it. With range 0..10, 15 gives 10 and -3 gives 0.
            value = Math.Max(value, minimum);
            value = Math.Min(value, maximum);
            return value;
        }

        public static double LimitToRange(this double value, double minimum, double maximum)
        {
            value = Math.Max(value, minimum);
            value = Math.Min(value, maximum);
            return value;
        }

        /// <summary>
        /// Compares the contents of two lists element by element.
        /// </summary>
        /// <param name="other">Sequence to be compared to the given list.</param>
        public static bool Equals<T>(this List<T> @this, List<T> other)
        {
            // Unequal counts fail at once. Pairs are then compared with each element's own Equals,
            // so order matters and elements of this list must be non-null.
            if (other == null || @this.Count != other.Count)
            {
                return false;
            }

            for (int i = 0; i < @this.Count; i++)
            {
                if (!@this[i].Equals(other[i]))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Provides a generic deep copy method for objects.
        /// CloneIfNecessary ensures that clone methods of contained objects will be invoked.
        /// </summary>
        /// <typeparam name="T">An object type.</typeparam>
        /// <returns>Deep copy of sourceObject.</returns>
        public static T Clone<T>(this T sourceObject)
        {
            if (sourceObject == null)
            {
                return default(T);
            }
            Type type = typeof(T);
            // The instance needs a parameterless constructor, and members are read from T as
            // declared.
            var destObject = Activator.CreateInstance(type);

            foreach (PropertyInfo propertyInfo in type.GetProperties(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
            {
                if (propertyInfo.CanWrite == true)
                {
                    var clonedValue = CloneIfNecessary(propertyInfo.GetValue(sourceObject, null), propertyInfo.PropertyType);
                    propertyInfo.SetValue(destObject, clonedValue, null);
                }
            }

            for (Type declaringType = type; declaringType != null; declaringType = declaringType.BaseType)
            {
                foreach (FieldInfo fieldInfo in declaringType.GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly))
                {
                    var clonedValue = CloneIfNecessary(fieldInfo.GetValue(sourceObject), fieldInfo.FieldType);
                    fieldInfo.SetValue(destObject, clonedValue);
                }
            }

            return (T)destObject;
        }

        public static Dictionary<K, V> Clone<K, V>(this Dictionary<K, V> sourceObject)
        {
            if (sourceObject == null)
            {
                return null;
            }

            // The runtime type of the source is kept. Because the parameterless constructor is
            // used, the copy starts with the default key comparer.
            Dictionary<K, V> result = (Dictionary<K, V>)Activator.CreateInstance(sourceObject.GetType());

            foreach (K key in sourceObject.Keys)
            {
                // Keys and values both go through CloneIfNecessary, so a null value stays null.
                K clonedKey = (K)CloneIfNecessary(key, typeof(K));
                V clonedValue = (V)CloneIfNecessary(sourceObject[key], typeof(V));
                result.Add(clonedKey, clonedValue);
            }

            return result;
        }

        public static List<T> Clone<T>(this List<T> sourceObject)
        {
            if (sourceObject == null)
            {
                return null;
            }

            List<T> result = (List<T>)Activator.CreateInstance(sourceObject.GetType());

            foreach (T item in sourceObject)
            {
                result.Add((T)CloneIfNecessary(item, typeof(T)));
            }

            return result;
        }

        /// <summary>
        /// Clone() is invoked only on reference types, but not on string.
        /// </summary>
        /// <param name="obj">Source object that might need to clone theirselves.</param>
        /// <param name="type">Type of source object.</param>
        private static object CloneIfNecessary(this object obj, Type type)
        {
            // The declared member type, not the runtime type of the value, chooses the overload.
            // The null target works because the Clone methods are static.
            return (!type.IsValueType && !type.IsEnum && typeof(string) != type && obj != null) ? GetCloneMethod(type).Invoke(null, new object[] { obj }) : obj;
        }
        private static MethodInfo GetCloneMethod(Type type)
        {
            // A generic type such as Dictionary<string, int> matches the overload with the same
            // generic definition, which becomes Clone<string, int>. A non-generic class Foo
            // matches Clone<T> and becomes Clone<Foo>. Single requires exactly one match.
            return typeof(ExtensionMethods).GetMethods()
                                           .Where(m => "Clone" == m.Name)
                                           .Where(m => type.IsGenericType == m.GetParameters()[0].ParameterType.IsGenericType)
                                           .Where(m => !type.IsGenericType || (type.IsGenericType && type.GetGenericTypeDefinition() == m.GetParameters()[0].ParameterType.GetGenericTypeDefinition()))
                                           .Single()
                                           .MakeGenericMethod(type.IsGenericType ? type.GetGenericArguments() : new[] { type });
        }
    }
}
