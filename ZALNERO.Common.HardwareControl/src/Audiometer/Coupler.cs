/*
 * The coupler a channel's filter is set up for.
 */
namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public enum Coupler
    {
        None = 0,
        Coupler = 1,
        Nbs9A = 2,
        Hats = 3,
    }
}
