/*
 * Holds a hardware input index without driving any input or output: the output index is always -1,
 * it is never muted, it carries no signal, and its reset methods do nothing, so the input index
 * given at construction never changes.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.TalkForwardBack
{
    /// <summary>
    /// A <see cref="IHardwareResourceUser"/> that occupies a resource but takes no input or output in the hardware
    /// </summary>
    internal class LockedResourceUser : IHardwareResourceUser
    {
        public LockedResourceUser(int index)
        {
            HardwareInputIndex = index;
        }

        public int HardwareInputIndex { get; private set; }
        public int HardwareOutputIndex { get { return -1; } }
        public void ResetHardwareInputIndex() { }
        public void ResetHardwareOutputIndex() { }
        public int VuMeterOffset { get { return 0; } }
        public bool Mute { get { return false; } }
        public SignalType SignalType { get { return SignalType.None; } }
    }
}
