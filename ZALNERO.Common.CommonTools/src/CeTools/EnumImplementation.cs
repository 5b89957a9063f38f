/*
 * Enum helpers in the form the compact framework lacked; GetValues lists every declared member,
 * so a value with two names appears twice.
 */
using System;

namespace ZALNERO.Common.CommonTools.CeTools
{
    public static class EnumImplementation
    {
        public static T[] GetValues<T>() where T : struct, Enum
        {
            return Enum.GetValues<T>();
        }
    }
}
