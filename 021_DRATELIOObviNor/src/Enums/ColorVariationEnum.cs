/*
 * Names the dark and light colour variants; Dark is the zero default.
 */
namespace DRATELIO.ObviNor.Enums
{
    /// <summary>
    /// Color Variation enumeration.
    /// </summary>
    public enum ColorVariationEnum
    {
        Dark = 0,
        Light
    }
}
