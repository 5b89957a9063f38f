/*
 * Small numeric helpers.
 */
using System;

namespace ZALNERO.Common.CommonTools.MathTools
{
    public static class MathHelper
    {
        /// <summary>
        /// Clamps value into the range from min to max.
        /// </summary>
        public static void EnsureWithinRange<T>(T min, T max, ref T value) where T : IComparable<T>
        {
            if (value.CompareTo(min) < 0)
                value = min;
            else if (value.CompareTo(max) > 0)
                value = max;
        }

        public static double Round(this double value, int digits)
        {
            return Math.Round(value, digits);
        }
    }
}
