/*
 * Two rate choices, coded 1 and 2; neither is 0, so the default value is unnamed.
 */
namespace ZALNERO.Common.GeneralHardware.ASSR
{
    /// <summary>
    /// Describes the ASSR stimulus rate (stimulus period) for intensity.
    /// Used for the resulting analyze.
    /// </summary>
    public enum ASSRStimulusRate
    {
        ASSR40Hz = 1,
        ASSR90Hz = 2
    }
}
