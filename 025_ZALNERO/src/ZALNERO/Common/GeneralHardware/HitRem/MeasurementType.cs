/*
 * Identifies test box and real-ear measurements in the range 0x0007xxxx and their calibrations in
 * 0x4007xxxx; 0x40000000 is the same bit that the hardware calibration MeasurementType sets.
 */
namespace ZALNERO.Common.GeneralHardware.HitRem
{
    public enum MeasurementType
    {
        AttackRelease           = 0x00070001,
        Distortion              = 0x00070002,
        EqInputNoise            = 0x00070003,
        Fft                     = 0x00070004,
        InputOutput             = 0x00070005,
        Rms                     = 0x00070006,
        SingleFrequency         = 0x00070007,
        Sweep                   = 0x00070008,
        MultiInputFft           = 0x00070009,
        DelayFft                = 0x0007000A,

        /// <summary>
        /// TubeCalibration = 0x4007000A has the same low 16 bits as DelayFft = 0x0007000A, and only
        /// the 0x40000000 bit tells them apart.
        /// </summary>
        TubeCalibration         = 0x4007000A,
        HardwareInputCalibration= 0x4007000B,
        MicrophoneCalibration   = 0x4007000C,
        LoopCalibration         = 0x4007000D,
        PreRecordedDataCalibration=0x4007000E,
        BatterySimulatorCalibration=0x4007000F,
        CouplerCalibration      = 0x40070010,
        FreeFieldAdjustment     = 0x40070011,
        MicrophoneTest          = 0x40070012
    }
}
