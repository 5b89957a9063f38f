/*
 * A measurement that sets a monitor level together with its offset, gain and THD calibration
 * values.
 */
namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface IMonitorCalibration : IMeasurement
    {
        int Level { get; set; }

        short Offset { get; set; }
        float Gain { get; set; }
        short Thd { get; set; }
    }

}
