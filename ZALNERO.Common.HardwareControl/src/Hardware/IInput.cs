/*
 * One input channel: the microphone or line it listens to, and its hardware calibration.
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public interface IInput
    {
        MicrophoneInput Input { get; set; }

        void SetHardwareCalibration(short offset, float gain, short thd);
    }
}
