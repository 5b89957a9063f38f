/*
 * Defines bit flags for languages; each nonzero member is a distinct power of two, so languages
 * combine with bitwise OR.
 */
using System;

namespace DRATELIO.TranslationLib
{
    [Serializable, Flags]
    public enum LanguageEnum
    {
        /// <summary>
        /// English is zero, so OR adds nothing and HasFlag(English) is true for every value.
        /// </summary>
        English = 0,
        German = 1,
        French = 2,
        Spanish = 4,
        Portuguese = 8,
        Italian = 16,
        Turkish = 32,
        Korean = 64,
        Polish = 128,
        Dutch = 256,
        Mandarin = 512,
        Japanese = 1024,
        Arabic = 2048,
        Persian = 4096,
        Russian = 8192,
        ChineseSimplified = 16384,
        Svenska = 32768,
        Hungarian = 65536
    }
}
