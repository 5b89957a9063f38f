/*
 * Numbers the stimulus kinds with explicit values that skip 2, 3, 5 and 8, so a stimulus cannot be
 * found by counting positions.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum StimType
    {
        NoStimulus = 0,
        PureTone = 1,
        WhiteNoise = 4,
        Burst = 6,
        Speech = 7,
        Click = 9,
        Ch1 = 10,
        AbrMonitor = 11,
        Digital1 = 12,
        Digital2 = 13,
        CEChirp = 14,
        CENBChirp = 15,
        WaveFile = 16,
        BandLimitedClick = 17
    }
}
