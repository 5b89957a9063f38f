/*
 * Stimulus codes: CeClick is 9, the chirps take 2 to 6 and PureToneReference 7; no member uses 1
 * or 8.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public enum SignalType
    {
        Undefined = 0,
        CeClick = 9,
        CeWidebandChirp = 2,
        CeHighLowChirp = 3,
        CeOctaveChirp = 4,
        CeHighChirp = 5,
        CeLowChirp = 6,
		PureToneReference = 7  // Used for light constant noise stimulations (0,1 mV RMS).
    };
}
