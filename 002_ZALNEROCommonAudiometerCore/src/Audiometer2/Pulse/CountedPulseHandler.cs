/*
 * Counts completed tone pulses for a channel in counted multi-pulse mode. Once the configured
 * count is used up, it sets the channel's tone switch according to the channel's tone-switch mode.
 * Update must be called whenever the pulse settings change, to reload the count and to decide
 * whether pulses are counted at all.
 */
using System;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Pulse
{
    internal sealed class CountedPulseHandler
    {
        private readonly IPulseSettings pulseSettings;
        private bool pulseWasOn;
        private int pulsesLeft;
        private readonly IChannel channel;
        private Action<bool> toneSwitchOnAction = i => { };

        public CountedPulseHandler(IChannel channel, IPulseSettings pulseSettings)
        {
            this.pulseSettings = pulseSettings;
            this.channel = channel;
        }

        public void OnToneSwitchPulse(bool isOn)
        {
            toneSwitchOnAction(isOn);
        }

        public void Update()
        {
            pulseWasOn = false;
            pulsesLeft = pulseSettings.PulseCount;
            // int.MaxValue means an unlimited count, so counting is enabled only for a finite
            // multi-pulse count.
            if (pulseSettings.IsMultiPulse() && pulseSettings.PulseCount != int.MaxValue)
            {
                toneSwitchOnAction = OnSoundChange;
            }
            else
            {
                toneSwitchOnAction = i => { };
            }
        }

        /// <summary>
        /// A pulse counts on its off edge after an on edge; with PulseCount 3, the handler acts at
        /// the third off. An off with no preceding on is ignored. Once the count has passed zero,
        /// it does not act again until Update resets it.
        /// </summary>
        private void OnSoundChange(bool status)
        {
            if (status)
            {
                pulseWasOn = true;
            }
            else
            {
                if (!pulseWasOn)
                {
                    return;
                }
                pulseWasOn = false;
                if (--pulsesLeft != 0)
                {
                    return;
                }

                switch (channel.ToneSwitchMode)
                {
                    case ToneSwitchMode.Off:
                        channel.ToneSwitch = false;
                        break;
                    case ToneSwitchMode.Pulse:
                        channel.ToneSwitch = true;
                        break;
                }
            }
        }
    }
}
