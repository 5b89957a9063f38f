/*
 * The device's 16-bit command and event codes that this API sends and receives.
 */
namespace Seldavex.Hardware.TeslaAPI
{
    /// <summary>
    /// Written as 16-bit codes. Every command is sent through TeslaChannel with the channel mask;
    /// the three Get commands read their answer from the reply bytes.
    /// </summary>
    internal enum Command : ushort
    {
        GetNumberOfChannels = 0x0220,
        SetOutput = 0x0300,
        SetOutputLevelMode = 0x0310,
        SetOutputLevel = 0x0311,
        GetOutputLevel = 0x0312,
        GetMax = 0x0350,
        SetFrequency = 0x0400,
        SetupWarble = 0x0402,
        SetSignal = 0x0404,
        SetToneSwitch = 0x0501,
        SetToneSwitchMode = 0x0503,
        SetToneSwitchRiseFallTime = 0x0505,
        SetPulseOnOffTime = 0x0507,
        SetSinglePulseTime = 0x0509,
        SetMicEnable = 0x0511,
        SetMicGain = 0x0513,
        SetPulseDelayTime = 0x0515,
        GetPulseDelayTime = 0x0516
    }

    /// <summary>
    /// Codes of the events the device reports. They use the same 16-bit width as Command but lie in
    /// their own 0x2500 and 0x3000 ranges.
    /// </summary>
    internal enum DeviceEvent : ushort
    {
        PatientResponse = 0x2505,
        Signal50Percent = 0x2506,
        SoundRoomMonitor = 0x2508,
        Error = 0x3000
    }
}
