/*
 * Error codes the device reports in its error event.
 */
namespace Seldavex.Hardware.TeslaAPI.Enums
{
    public enum Error
    {
        NoError = 0,
        CommandFailed = 1,
        CalibrationInvalid = 2,
        OutputOverload = 3,
        HardwareFault = 4
    }
}
