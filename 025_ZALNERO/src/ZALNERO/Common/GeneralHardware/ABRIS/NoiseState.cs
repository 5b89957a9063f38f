/*
 * Noise check results numbered 0 to 7, with OK = 0 as the default value.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    /// <summary>
    /// What should be shown -- Passed? Failed? Incomplete?
    /// </summary>
    public enum NoiseState
    {

        OK,
        TOO_LOW_RMS,
        TOO_HIGHT_RMS,
        PEAK_EXCEEDED,
        WAITING_FOR_DISCHARGE,
        REGULAR_REJECTION,
        PAUSED,
        MAINS_NOISE
    }
}
