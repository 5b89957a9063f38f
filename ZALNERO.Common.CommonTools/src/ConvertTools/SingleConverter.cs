/*
 * One-way value map from T1 to T2. Several T1 values may share one T2 value. A T1 value that was
 * not added converts to DefaultT2. Adding a T1 value again replaces its earlier T2 value.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.ConvertTools
{
    public class SingleConverter<T1, T2>
    {
        private readonly Dictionary<T1, T2> map = new Dictionary<T1, T2>();

        public SingleConverter()
        {
        }

        /// <summary>
        /// Pairs the two arrays index by index; they must have the same length.
        /// </summary>
        public SingleConverter(T1[] values1, T2[] values2)
        {
            if (values1.Length != values2.Length)
                throw new ArgumentException("Both value arrays must have the same length.");
            for (int i = 0; i < values1.Length; i++)
                Add(values1[i], values2[i]);
        }

        public T2 DefaultT2 { get; set; }

        public T2 this[T1 value] => map.TryGetValue(value, out var converted) ? converted : DefaultT2;

        protected void Add(T1 value1, T2 value2)
        {
            map[value1] = value2;
        }

        /// <summary>
        /// For two enum types: maps every T1 member that is not mapped yet to the T2 member of the
        /// same name, where T2 has one. Pairs added before keep their values.
        /// </summary>
        protected void AddSameNameValues()
        {
            foreach (string name in Enum.GetNames(typeof(T1)))
            {
                var value1 = (T1)Enum.Parse(typeof(T1), name);
                if (!map.ContainsKey(value1) && Enum.IsDefined(typeof(T2), name))
                    Add(value1, (T2)Enum.Parse(typeof(T2), name));
            }
        }
    }
}
