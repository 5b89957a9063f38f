/*
 * Lists the 16-bit command codes sent to the device, grouped by high byte: 0x01 identity, 0x02
 * update control and channel count, 0x03 output and level, 0x04 frequency and signal, 0x05 tone
 * switch, pulse and microphone, and 0x06 calibration.
 */
namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal enum Command : ushort
    {
        GetFirmwareVersion = 0x0100,
        GetHardwareVersion = 0x0110,
        GetSerial = 0x0120,

        SuspendUpdate = 0x0200,
        ResumeUpdate = 0x0210,

        GetNumberOfChannels = 0x0220,

        SetOutput = 0x0300,
        /// <summary>
        /// Within a group, a getter usually sits at the setter's code plus one, as with SetOutput
        /// 0x0300 and GetOutput 0x0301.
        /// </summary>
        GetOutput = 0x0301,

        SetOutputLevelMode = 0x0310,
        SetOutputLevel = 0x0311,
        GetOutputLevel = 0x0312,
        GetMax = 0x0350,

        SetFrequency = 0x0400,
        GetFrequency = 0x0401,
        SetupWarble = 0x0402,
        GetWarbleSetup = 0x0403,
        SetSignal = 0x0404,
        GetSignal = 0x0405,

        SetToneSwitch = 0x0501,
        GetToneSwitch = 0x0502,
        SetToneSwitchMode = 0x0503,
        GetToneSwitchMode = 0x0504,
        SetToneSwitchRiseFallTime = 0x0505,
        GetToneSwitchRiseFallTime = 0x0506,
        SetPulseOnOffTime = 0x0507,
        GetPulseOnOffTime = 0x0508,
        SetSinglePulseTime = 0x0509,
        GetSinglePulseTime = 0x0510,

        SetMicEnable = 0x0511,
        SetMicGain = 0x0513,
        GetMicGain = 0x0514,

        CalibRead = 0x0600,
        CalibSave = 0x0601,
        CalibSetTargetLevel = 0x0602,
        CalibSetAttn = 0x0603,
        CalibSetMicInputOffset = 0x0604,
        CalibSetMicInputOffsetDirect = 0x0605,
        CalibSetMode = 0x0610,
        CalibTestAttn = 0x0630,

        /// <summary>
        /// These two share the low bits 0x0001 and differ only by the high flags 0x4000 and 0x8000.
        /// </summary>
        GetCalibration = 0x4001,
        SetCalibration = 0x8001
    }
}
