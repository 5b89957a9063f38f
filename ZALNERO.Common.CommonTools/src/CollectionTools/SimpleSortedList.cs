/*
 * A sorted set of values in ascending order: duplicates given to the constructor are kept once,
 * so removing a value removes it entirely. Contains and Remove use binary search.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace ZALNERO.Common.CommonTools.CollectionTools
{
    public class SimpleSortedList<T> : IEnumerable<T>
    {
        private readonly List<T> items;

        public SimpleSortedList(IEnumerable<T> values)
        {
            items = values.Distinct().OrderBy(value => value).ToList();
        }

        public bool Contains(T value) => items.BinarySearch(value) >= 0;

        public bool Remove(T value)
        {
            int index = items.BinarySearch(value);
            if (index < 0)
                return false;
            items.RemoveAt(index);
            return true;
        }

        public IEnumerator<T> GetEnumerator() => items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
