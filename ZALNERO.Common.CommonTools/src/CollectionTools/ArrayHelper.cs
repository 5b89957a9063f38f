/*
 * Array helpers for reusable buffers.
 */
namespace ZALNERO.Common.CommonTools.CollectionTools
{
    public static class ArrayHelper
    {
        /// <summary>
        /// Replaces a missing or too short array with a new one of the given size; an array that
        /// is long enough is kept with its contents.
        /// </summary>
        public static void EnsureSize<T>(ref T[] array, int size)
        {
            if (array == null || array.Length < size)
                array = new T[size];
        }

        public static void Populate<T>(this T[] array, T value)
        {
            for (int i = 0; i < array.Length; i++)
                array[i] = value;
        }
    }
}
