/*
 * The signal of a channel; the values are the device's signal codes.
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum StimuliType
    {
        Undefined = -1,
        NoOutput = 0,
        PureTone = 1,
        WarbleTone = 2
    }
}
