/*
 * The window a device FFT applies to each block.
 */
namespace ZALNERO.Common.HardwareControl.HitRem
{
    public enum FftWindow
    {
        BlackManNuttall = 0,
    }
}
