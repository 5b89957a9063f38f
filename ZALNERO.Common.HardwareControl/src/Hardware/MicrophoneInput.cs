/*
 * What an input channel listens to. Off to Mic3 carry the numbers of the direct input transducers
 * of the hardware calibration, so the attenuator test can convert between the two.
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public enum MicrophoneInput
    {
        Off = 0,
        Mic1 = 1,
        Mic2 = 2,
        CD1 = 3,
        CD2 = 4,
        TalkBack = 5,
        Mic3 = 6,

        None = 7,
        Microphone = 8,
        Microphone1 = 9,
        Patient = 10,
        External = 11,
        Bone = 12,
        Free1 = 13,
        Free2 = 14,
        Free4 = 15,
        Autosense = 16,
        InternalMicrophone = 17,
        DirectInput = 18,
    }
}
