/*
 * The tone switch of one channel: mute, switch state and switch mode.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IToneSwitch
    {
        bool Mute { get; set; }

        bool ToneSwitch { get; set; }

        ToneSwitchMode Mode { get; set; }

        void SetToneSwitchAndMode(bool toneSwitch, ToneSwitchMode mode);

        /// <summary>
        /// Sets the switch once the device has finished what it is playing.
        /// </summary>
        void SetToneSwitchWhenDone(bool toneSwitch);
    }
}
