/*
 * Turns a value read from a DRATELIO table into the text that the converted records show.
 */
using System;

namespace DratelioDatabase.Extensions
{
    public static class ObjectExtensions
    {
        /// <summary>
        /// Null and DBNull give an empty text; any other value its text without surrounding blanks.
        /// </summary>
        public static string ToConvertedString(this object value)
        {
            return value == null || value is DBNull ? string.Empty : value.ToString().Trim();
        }
    }
}
