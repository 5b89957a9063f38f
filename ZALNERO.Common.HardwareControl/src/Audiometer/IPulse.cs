/*
 * The pulse generator of one channel. Settings are collected and sent together by Apply, except
 * AmPulseOn, which takes effect at once. The events report each pulse going on and off.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.HardwareControl.Audiometer
{
    public interface IPulse
    {
        PulseMode PulseMode { get; set; }

        PulseType PulseType { get; set; }

        int PulseOnTime { get; set; }

        int PulseOffTime { get; set; }

        int PulseDelayTime { get; set; }

        double AmPulseLevel { get; set; }

        bool AmPulseOn { get; set; }

        bool UseSharedPulsing { get; set; }

        /// <summary>
        /// The level in dB that the pulse type and AM level take from the maximum output.
        /// </summary>
        double FindExtraLevel(PulseType pulseType, double amPulseLevel);

        void Apply();

        event SoundChangeDelegate ToneSwitchPulseChange;

        event SoundChangeDelegate AmPulseChange;
    }
}
