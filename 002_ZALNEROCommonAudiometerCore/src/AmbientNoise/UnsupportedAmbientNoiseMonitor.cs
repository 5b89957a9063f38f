/*
 * The ambient noise monitor of hardware that has none: it never reports data and refuses to start.
 */
using System;
using ZALNERO.Common.GeneralHardware.SoundRoom;

namespace ZALNERO.Common.AudiometerCore.AmbientNoise
{
    internal class UnsupportedAmbientNoiseMonitor : IAmbientNoiseMonitor
    {
        public event Action<double[]> NewAmbientNoiseData
        {
            add { }
            remove { }
        }

        public void Start()
        {
            throw new NotSupportedException("The hardware has no ambient noise monitor.");
        }

        public void Stop()
        {
        }
    }
}
