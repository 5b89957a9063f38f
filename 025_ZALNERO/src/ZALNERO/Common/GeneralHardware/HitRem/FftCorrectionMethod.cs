/*
 * Selects the resolution of the FFT correction curve; its values match SweepResolution's 3, 6, 12
 * and 24.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum FftCorrectionMethod
    {
        None = 0,
//      The number indicates how many values the calibration curve has per octave
        OneThirdOctave = 3,
        OneSixthOctave = 6,
        OneTwelfthOctave = 12,
        OneTwentyForthOctave = 24
    }

}
