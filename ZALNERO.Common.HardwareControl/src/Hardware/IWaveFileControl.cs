/*
 * The device's wave player. While started it asks for sound through RequestSound, one buffer of
 * 16-bit stereo samples at a time, and plays it with the given linear gain.
 */
namespace ZALNERO.Common.HardwareControl.Hardware
{
    public delegate void RequestSoundDelegate(byte[] buffer);

    public interface IWaveFileControl
    {
        double Gain { get; set; }

        RequestSoundDelegate RequestSound { get; set; }

        void Start();

        void Pause();

        void Stop();

        /// <summary>
        /// Returns once the buffers already handed over have been played.
        /// </summary>
        void WaitForEnd();
    }
}
