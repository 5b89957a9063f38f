/*
 * Window shapes numbered 0 to 6 by position, with Rectangle as the default.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum BurstWindowType
    {
        Rectangle,
        Bartlett,
        Hanning,
        Hamming,
        Blackman,
        Gaussian,
        Manual
    }
}
