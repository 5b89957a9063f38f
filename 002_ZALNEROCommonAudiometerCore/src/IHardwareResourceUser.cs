/*
 * Something that can hold a hardware output and input channel, as the index provider sees it.
 * -1 means no channel is held.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    public interface IHardwareResourceUser
    {
        int HardwareOutputIndex { get; }

        int HardwareInputIndex { get; }

        int VuMeterOffset { get; }

        bool Mute { get; }

        SignalType SignalType { get; }

        void ResetHardwareOutputIndex();

        void ResetHardwareInputIndex();
    }
}
