/*
 * Pushes one channel's pulse settings onto the audiometer hardware and counts pulses so a tone can
 * end after a set number of them. A subclass supplies the settings object through the protected
 * pulseSettings field, and decides the hardware pulse mode and whether counting applies. Update
 * copies the settings to a channel's hardware output. OnSoundChange is wired to the tone's on/off
 * events: it decrements pulsesLeft on each finished pulse and changes the virtual channel's tone
 * switch when the count reaches zero.
 */
using System.Linq;

namespace ZALNERO.Common.AudiometerCore {
    internal abstract class PulseSettingsBase {
        #region Fields
        readonly VirtualChannel virtualChannel;

        /// <summary>
        /// The subclass constructor must assign this; every method here reads it without a null
        /// check.
        /// </summary>
        protected GeneralHardware.Audiometer.IPulseSettings pulseSettings;
        protected int delayTime;

        /// <summary>
        /// int.MaxValue means no limit; Update reloads it from PulseCount, and so does each
        /// finished run.
        /// </summary>
        int pulsesLeft = int.MaxValue;

        /// <summary>
        /// Set on an "on" event so that only an "off" that follows an "on" counts as one finished
        /// pulse.
        /// </summary>
        bool pulseWasOn;
        #endregion

        #region Constructor
        protected PulseSettingsBase(VirtualChannel virtualChannel) {
            this.virtualChannel = virtualChannel;
            
            // Only the first hardware channel's sound changes feed the counter; with no hardware
            // channels nothing is subscribed here.
            var firstHardwareChannel = virtualChannel.RealHardwareChannels.FirstOrDefault();
            if (firstHardwareChannel != null)
                firstHardwareChannel.SoundChange += OnSoundChange;
        }
        #endregion

        #region Settings
        public GeneralHardware.Audiometer.IPulseSettings PulseSettings {
            get { return pulseSettings; }
        }
        #endregion

        #region Methods
        public void Update(HardwareChannel hwChannel) {
            var hwOutputIndex = hwChannel.HardwareOutputIndex;
            if (hwOutputIndex < 0)
                return;

            var pulse = hwChannel.AudiometerControl[hwOutputIndex].Pulse;

            // Removing the handler first keeps repeated Update calls from stacking handlers; it is
            // added back below only when counting applies.
            pulse.ToneSwitchPulseChange -= OnSoundChange;
            pulse.UseSharedPulsing = virtualChannel.Audiometer.UseSharedPulsing;
            // Each value is written only when it differs from what the hardware already holds.
            if (pulse.PulseOnTime != pulseSettings.OnTime)
                pulse.PulseOnTime = pulseSettings.OnTime;
            if (pulse.PulseOffTime != pulseSettings.OffTime)
                pulse.PulseOffTime = pulseSettings.OffTime;
            if (pulse.AmPulseLevel != pulseSettings.AmPulseLevel)
                pulse.AmPulseLevel = pulseSettings.AmPulseLevel;
            if (pulse.PulseType != pulseSettings.PulseType)
                pulse.PulseType = pulseSettings.PulseType;
            if (pulse.PulseDelayTime != pulseSettings.PulseDelayTime)
                pulse.PulseDelayTime = pulseSettings.PulseDelayTime;

            var pulseMode = GetPulseMode();
            if (pulseMode != pulse.PulseMode)
                pulse.PulseMode = pulseMode;

            // AmPulseOn is set after Apply, and it is always false for any pulse type other than
            // AmPulse.
            pulse.Apply();
            pulse.AmPulseOn = pulseSettings.PulseType == GeneralHardware.Audiometer.PulseType.AmPulse && pulseSettings.AmPulseOn;

            var pulseCount = pulseSettings.PulseCount;
            // A non-multi-pulse mode or a count of int.MaxValue leaves the counter unarmed.
            if (!IsMultiPulse || pulseCount == int.MaxValue) {
                pulsesLeft = int.MaxValue;
                return;
            }

            pulsesLeft = pulseCount;
            pulse.ToneSwitchPulseChange += OnSoundChange;
        }
        
        void OnSoundChange(bool status) {
            if (status) {
                pulseWasOn = true;
                return;
            }

            if (!pulseWasOn)
                return;

            pulseWasOn = false;
            // With PulseCount 3, three on-then-off pairs take pulsesLeft from 3 through 2 and 1 to
            // 0. The switch mode is then acted on and the counter reloads to 3.
            if (--pulsesLeft > 0)
                return;

            // Other switch modes leave the tone switch unchanged, but the counter still reloads.
            switch (virtualChannel.ToneSwitchMode) {
                case GeneralHardware.Audiometer.ToneSwitchMode.PushToOn:
                    virtualChannel.ToneSwitch = false;
                    break;
                case GeneralHardware.Audiometer.ToneSwitchMode.Press3PulseOn:
                    virtualChannel.ToneSwitch = true;
                    break;
            }

            pulsesLeft = pulseSettings.PulseCount;
        }

        public void FindExtraLevel(HardwareChannel hwChannel) {
            if (hwChannel.HardwareOutputIndex < 0)
                return;

            var pulse = hwChannel.AudiometerControl[hwChannel.HardwareOutputIndex].Pulse;
            // The level is recomputed only while the hardware still differs from the settings, so
            // this has an effect only if called before Update, which makes them equal.
            if (pulse.AmPulseLevel != pulseSettings.AmPulseLevel || pulse.PulseType != pulseSettings.PulseType)
                hwChannel.ExtraLevel = pulse.FindExtraLevel(pulseSettings.PulseType, pulseSettings.AmPulseLevel);
        }

        protected void UpdateOffTime(HardwareChannel hwChannel) {
            if (hwChannel.HardwareOutputIndex < 0)
                return;

            // Changes only AmPulseOn, so the AM state can change without a full Update.
            if (pulseSettings.PulseType == GeneralHardware.Audiometer.PulseType.AmPulse)
                hwChannel.AudiometerControl[hwChannel.HardwareOutputIndex].Pulse.AmPulseOn = pulseSettings.AmPulseOn;
        }
        #endregion

        #region Hardware
        protected abstract HardwareControl.Audiometer.PulseMode GetPulseMode();

        public abstract bool IsMultiPulse { get; }
        #endregion
    }
}
