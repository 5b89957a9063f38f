/*
 * A measurement with a settable DAC offset; IHardwareCalibration exposes the same name read-only.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IDacCalibration : IMeasurement
    {
        short DacOffset { get; set; }
    }
}
