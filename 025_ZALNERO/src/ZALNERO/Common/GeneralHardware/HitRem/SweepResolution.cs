/*
 * Points per octave for sweeps, matching the numbers in FftCorrectionMethod.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum SweepResolution : int
    {
        One3rdOctave = 3,
        One6thOctave = 6,
        One12thOctave = 12,
        One24thOctave = 24
    }
}
