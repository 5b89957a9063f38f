/*
 * Holds the product ID of the Tesla1 device as a constant.
 */
namespace Seldavex.Hardware.TeslaHardware
{
    public static class Pids
    {
        public const int Tesla1 = 0xD001;
    }
}
