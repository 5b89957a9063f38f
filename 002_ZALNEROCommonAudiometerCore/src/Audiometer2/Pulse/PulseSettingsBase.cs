/*
 * Shared base for master and slave pulse settings. It writes pulse values to a sub channel's
 * hardware pulse, reading them through pulseSettings, which each subclass sets to itself so the
 * same code serves both.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Pulse
{
    internal abstract class PulseSettingsBase
    {
        protected int delayTime;
        protected IPulseSettings pulseSettings;
        protected readonly IAudiometerControl audiometerControl;
        protected PulseSettingsBase(IAudiometerControl audiometerControl)
        {
            this.audiometerControl = audiometerControl;
        }

        internal abstract PulseMode GetPulseMode();

        public void FindExtraLevel(SubChannel subChannel)
        {
            // The extra level is written to the sub channel only when it differs from the current
            // one.
            var extraLevel = audiometerControl[subChannel.Index].Pulse.FindExtraLevel(pulseSettings.PulseType, pulseSettings.AmPulseLevel);
            if (extraLevel != subChannel.ExtraLevel)
            {
                subChannel.ExtraLevel = extraLevel;
            }
        }

        protected void UpdateAmPulse(SubChannel subChannel)
        {
            // AM on/off is sent only for the AmPulse type; other pulse types leave the hardware AM
            // state unchanged.
            if (pulseSettings.PulseType == PulseType.AmPulse)
            {
                audiometerControl[subChannel.Index].Pulse.AmPulseOn = pulseSettings.AmPulseOn;
            }
        }
    }
}
