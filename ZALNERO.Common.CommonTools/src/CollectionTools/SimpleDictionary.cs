/*
 * A dictionary whose indexer never throws for a missing key: it answers the value made by
 * DefaultValueCreator, or the type's default when none is set, and keeps that value only when
 * AddIfMissing is true. Setting through the indexer or AddRange overwrites; Add throws for a key
 * that is already present.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.CollectionTools
{
    public class SimpleDictionary<TKey, TValue>
    {
        private readonly Dictionary<TKey, TValue> values = new Dictionary<TKey, TValue>();

        public bool AddIfMissing { get; set; }

        public Func<TValue> DefaultValueCreator { get; set; }

        public int Count => values.Count;

        public TValue this[TKey key]
        {
            get
            {
                if (values.TryGetValue(key, out var value))
                    return value;
                value = DefaultValueCreator != null ? DefaultValueCreator() : default(TValue);
                if (AddIfMissing)
                    values.Add(key, value);
                return value;
            }
            set { values[key] = value; }
        }

        public void Add(TKey key, TValue value) => values.Add(key, value);

        public void AddRange(IEnumerable<KeyValuePair<TKey, TValue>> pairs)
        {
            foreach (var pair in pairs)
                values[pair.Key] = pair.Value;
        }

        public void AddRange(IEnumerable<Tuple<TKey, TValue>> pairs)
        {
            foreach (var pair in pairs)
                values[pair.Item1] = pair.Item2;
        }

        public bool ContainsKey(TKey key) => values.ContainsKey(key);

        public bool TryGetValue(TKey key, out TValue value) => values.TryGetValue(key, out value);

        public void Clear() => values.Clear();
    }
}
