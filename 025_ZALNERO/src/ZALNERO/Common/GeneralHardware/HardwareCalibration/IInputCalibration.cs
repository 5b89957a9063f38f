/*
 * Writes the offset, gain and THD hardware calibration values in one call.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IInputCalibration
    {
        void SetHardwareCalibration(short offset, double gain, short thd);
    }
}
