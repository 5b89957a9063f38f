/*
 * Four chirp stimuli numbered 1 to 4 in rising frequency; 0 is not a member.
 */
namespace ZALNERO.Common.GeneralHardware.ASSR
{
    /// <summary>
    /// This is the different stimulus that can be used in an ASSR measurement.
    /// </summary>
    public enum ASSRStimulus
    {
        NB500HzCEChirp = 1,
        NB1000HzCEChirp = 2,
        NB2000HzCEChirp = 3,
        NB4000HzCEChirp = 4
    }
}
