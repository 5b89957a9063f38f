/*
 * Two-way value map between T1 and T2: each value appears in at most one pair, and a value that
 * was not added converts to the default of the other type.
 */
using System;
using System.Collections.Generic;

namespace ZALNERO.Common.CommonTools.ConvertTools
{
    public class DualConverter<T1, T2>
    {
        private readonly Dictionary<T1, T2> forward = new Dictionary<T1, T2>();
        private readonly Dictionary<T2, T1> backward = new Dictionary<T2, T1>();

        /// <summary>
        /// For two enum types: pairs every T1 member with the T2 member of the same numeric value,
        /// where T2 has one.
        /// </summary>
        public static DualConverter<T1, T2> AutoCreateFromEnumValues()
        {
            var converter = new DualConverter<T1, T2>();
            foreach (T1 value1 in Enum.GetValues(typeof(T1)))
            {
                var value2 = (T2)Enum.ToObject(typeof(T2), Convert.ToInt64(value1));
                if (Enum.IsDefined(typeof(T2), value2) && !converter.forward.ContainsKey(value1) && !converter.backward.ContainsKey(value2))
                    converter.Add(value1, value2);
            }
            return converter;
        }

        public T2 this[T1 value] => forward.TryGetValue(value, out var converted) ? converted : default(T2);

        public T1 this[T2 value] => backward.TryGetValue(value, out var converted) ? converted : default(T1);

        /// <summary>
        /// Throws ArgumentException when either value is already in a pair.
        /// </summary>
        protected void Add(T1 value1, T2 value2)
        {
            if (forward.ContainsKey(value1) || backward.ContainsKey(value2))
                throw new ArgumentException($"{value1} or {value2} is already mapped.");
            forward.Add(value1, value2);
            backward.Add(value2, value1);
        }
    }
}
