/*
 * Identifies hardware calibration measurements. Every value carries 0x40000000, and
 * ClickMonitorCalibration also sets 0x00020000, which makes it 0x40020007 rather than 0x40000007.
 */
using ZALNERO.Common.GeneralHardware.HardwareCalibration.AttenuatorTest;



namespace ZALNERO.Common.GeneralHardware.HardwareCalibration
{
    public enum MeasurementType
    {
        DacCalibration          = 0x40000001,
        OutputCalibration       = 0x40000002,
        MonitorCalibration      = 0x40000003,
        TalkbackCalibration     = 0x40000004,
        DirectOutputTest        = 0x40000005,
        DirectTest              = 0x40000006,
        ClickMonitorCalibration = 0x40020007,
        InputCalibration        = 0x40000008,
        DampSig                 = 0x40000009,
    }
}
