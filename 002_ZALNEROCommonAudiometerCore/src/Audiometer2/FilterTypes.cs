/*
 * Wraps a filter sequence and, lazily on each enumeration, replaces every HpAndLpFilters with
 * HpFilter followed by LpFilter, keeping all other values in their order.
 */
using System.Collections;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    internal class FilterTypes : IEnumerable<FilterType>
    {
        private readonly IEnumerable<FilterType> source;

        public FilterTypes(IEnumerable<FilterType> source)
        {
            this.source = source;
        }

        public IEnumerator<FilterType> GetEnumerator()
        {
            foreach (var type in source)
            {
                // For example, the sequence [NoFilter, HpAndLpFilters] yields NoFilter, HpFilter,
                // LpFilter.
                if (type == FilterType.HpAndLpFilters)
                {
                    yield return FilterType.HpFilter;
                    yield return FilterType.LpFilter;
                }
                else
                {
                    yield return type;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
