// Stand-in for the device's wave player (part of the simulated hardware control). It plays
// nothing; while started, Play asks the core for sound through RequestSound as the device does,
// so a test decides when and how much is taken.
using ZALNERO.Common.HardwareControl.Hardware;

namespace ZALNERO.Common.HardwareControl.Simulated
{
    public class SimulatedWaveFileControl : IWaveFileControl
    {
        public double Gain { get; set; } = 1;

        public RequestSoundDelegate RequestSound { get; set; }

        public bool Playing { get; private set; }

        public void Start()
        {
            Playing = true;
        }

        public void Pause()
        {
            Playing = false;
        }

        public void Stop()
        {
            Playing = false;
        }

        public void WaitForEnd()
        {
        }

        /// <summary>
        /// Takes one buffer of the given size from the core while playing; null otherwise.
        /// </summary>
        public byte[] Play(int size)
        {
            var request = RequestSound;
            if (!Playing || request == null)
                return null;

            var buffer = new byte[size];
            request(buffer);
            return buffer;
        }
    }
}
