/*
 * Declares three frequency range values, None, Standard and High, which default to 0, 1 and 2.
 */
namespace DRATELIO.AudiometryControlLib.Enums
{
    public enum FrequencyRange
    {
        None,
        Standard,
        High
    }
}
