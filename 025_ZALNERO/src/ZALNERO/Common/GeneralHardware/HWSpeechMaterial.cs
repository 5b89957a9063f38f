/*
 * Speech material kind: Unknown = -1, then Words, Numbers and Sentences from 0.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWSpeechMaterial
    {
        Unknown = -1,
        Words,
        Numbers,
        Sentences
    }
}
