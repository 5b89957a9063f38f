/*
 * Computes a value per key on first request with the function given at construction and answers
 * the stored value afterwards, until the key is removed or the cache is cleared.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.CollectionTools
{
    public class ValueCache<TKey, TValue>
    {
        private readonly Func<TKey, TValue> createValue;
        private readonly Dictionary<TKey, TValue> entries = new Dictionary<TKey, TValue>();

        public ValueCache(Func<TKey, TValue> createValue)
        {
            this.createValue = createValue;
        }

        public TValue this[TKey key]
        {
            get
            {
                if (!entries.TryGetValue(key, out var value))
                {
                    value = createValue(key);
                    entries.Add(key, value);
                }
                return value;
            }
        }

        public IEnumerable<KeyValuePair<TKey, TValue>> Entries => entries;

        public bool Remove(TKey key) => entries.Remove(key);

        public void Clear() => entries.Clear();
    }
}
