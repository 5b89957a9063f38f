/*
 * Sequence helpers: actions over sequences, null-tolerant conversions and a fixed-length take.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ZALNERO.Common.CommonTools.CollectionTools
{
    public static class EnumerableTools
    {
        public static void ForEach<T>(this IEnumerable<T> items, Action<T> action)
        {
            foreach (var item in items)
                action(item);
        }

        /// <summary>
        /// Runs the action on pairs taken from both sequences in step, until either ends.
        /// </summary>
        public static void ForEach2<T1, T2>(IEnumerable<T1> first, IEnumerable<T2> second, Action<T1, T2> action)
        {
            using (var firstEnumerator = first.GetEnumerator())
            using (var secondEnumerator = second.GetEnumerator())
            {
                while (firstEnumerator.MoveNext() && secondEnumerator.MoveNext())
                    action(firstEnumerator.Current, secondEnumerator.Current);
            }
        }

        /// <summary>
        /// Yields exactly count items: the first count of the sequence, then default values when
        /// it is shorter.
        /// </summary>
        public static IEnumerable<T> AlwaysTake<T>(this IEnumerable<T> items, int count)
        {
            return items.Concat(Enumerable.Repeat(default(T), count)).Take(count);
        }

        /// <summary>
        /// The array itself when the sequence is one, an empty array for null, else a copy.
        /// </summary>
        public static T[] AsArray<T>(this IEnumerable<T> items)
        {
            return items as T[] ?? items?.ToArray() ?? new T[0];
        }

        public static IEnumerable<T> AllNotNull<T>(this IEnumerable<T> items) where T : class
        {
            return items.Where(item => item != null);
        }

        public static T FirstNotNull<T>(this IEnumerable<T> items) where T : class
        {
            return items.FirstOrDefault(item => item != null);
        }

        public static bool IsNullOrEmpty<T>(this IEnumerable<T> items)
        {
            return items == null || !items.Any();
        }

        /// <summary>
        /// Position of the first item equal to value, or -1.
        /// </summary>
        public static int IndexOf<T>(this IEnumerable<T> items, T value)
        {
            int index = 0;
            foreach (var item in items)
            {
                if (EqualityComparer<T>.Default.Equals(item, value))
                    return index;
                index++;
            }
            return -1;
        }
    }
}
