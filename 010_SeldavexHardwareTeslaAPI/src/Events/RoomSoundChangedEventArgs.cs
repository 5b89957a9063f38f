/*
 * Carries one room monitor reading: the noise level of each band the device measured.
 */
using System;

namespace Seldavex.Hardware.TeslaAPI.Events
{
    public class RoomSoundChangedEventArgs : EventArgs
    {
        public RoomSoundChangedEventArgs(ToneSound[] noiseLevels)
        {
            NoiseLevels = noiseLevels;
        }

        public ToneSound[] NoiseLevels { get; }
    }
}
