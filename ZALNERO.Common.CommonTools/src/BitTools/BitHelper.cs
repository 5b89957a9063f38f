/*
 * Bit tests on flag enums and bit masks built from bit indexes.
 */
using System;

namespace ZALNERO.Common.CommonTools.BitTools
{
    public static class BitHelper
    {
        /// <summary>
        /// True when every bit of bits is set in value.
        /// </summary>
        public static bool IsBitSet<T>(this T value, T bits) where T : struct, Enum
        {
            ulong mask = ToBits(bits);
            return (ToBits(value) & mask) == mask;
        }

        /// <summary>
        /// True when at least one bit of bits is set in value.
        /// </summary>
        public static bool AnyBitsSet<T>(this T value, T bits) where T : struct, Enum
        {
            return (ToBits(value) & ToBits(bits)) != 0;
        }

        /// <summary>
        /// Example: indexes 0 and 3 give 0b1001.
        /// </summary>
        public static int GetBitmask(params int[] bitIndexes)
        {
            int mask = 0;
            foreach (int bitIndex in bitIndexes)
                mask |= 1 << bitIndex;
            return mask;
        }

        private static ulong ToBits(Enum value)
        {
            return Convert.GetTypeCode(value) == TypeCode.UInt64 ? Convert.ToUInt64(value) : unchecked((ulong)Convert.ToInt64(value));
        }
    }
}
