/*
 * Measures the noise in the test room while started; each reading holds one level per band.
 */
using System;

namespace ZALNERO.Common.GeneralHardware.SoundRoom
{
    public interface IAmbientNoiseMonitor
    {
        event Action<double[]> NewAmbientNoiseData;

        void Start();

        void Stop();
    }
}
