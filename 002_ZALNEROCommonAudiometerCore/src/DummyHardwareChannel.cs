/*
 * Implements a hardware resource user that holds no channel: both hardware indices are -1, the VU
 * meter offset is 0, it always reports muted with the signal off, and both reset methods do
 * nothing.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    class DummyHardwareChannel : IHardwareResourceUser
    {
        public void ResetHardwareInputIndex()
        {
        }

        public void ResetHardwareOutputIndex()
        {
        }

        public int HardwareInputIndex
        {
            get { return -1; }
        }
        public int HardwareOutputIndex
        {
            get { return -1; }
        }
        
        public int VuMeterOffset
        {
            get { return 0; }
        }

        public bool Mute
        {
            get { return true; }
        }

        public SignalType SignalType
        {
            get { return SignalType.Off; }
        }
    }
}
