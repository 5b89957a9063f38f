/*
 * Lists the 16-bit codes of events reported by the device, with errors at 0x3000.
 */
namespace Seldavex.Hardware.TeslaHardware.Communication
{
    internal enum Event : ushort
    {
        PatientResponse = 0x2505,
        Signal50Percent = 0x2506,
        SoundRoomMonitor = 0x2508,
        Plus20dB = 0x2510,

        Error = 0x3000
    }
}
