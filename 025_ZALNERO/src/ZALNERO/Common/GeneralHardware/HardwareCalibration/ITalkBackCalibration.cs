/*
 * A measurement that sets a talk-back level with offset, gain and THD, and delivers VU-meter data
 * through an event.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.HitRem;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public interface ITalkBackCalibration : IMeasurement
    {
        int Level { get; set; }

        short Offset { get; set; }
        float Gain { get; set; }
        short Thd { get; set; }

        event VuMeterDelegate VuMeterData;

    }
}
