/*
 * Exposes a single Program call for a battery meter.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IBatteryMeter
    {
        void Program();
    }
}
