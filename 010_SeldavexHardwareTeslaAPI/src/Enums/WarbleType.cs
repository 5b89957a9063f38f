/*
 * Shape of the warble modulation; the values are the device's codes.
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum WarbleType
    {
        WARBLE_SINUS = 0,
        WARBLE_SQUARE = 1,
        WARBLE_TRIANGLE = 2
    }
}
