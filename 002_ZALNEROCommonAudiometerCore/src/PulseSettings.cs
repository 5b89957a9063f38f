/*
 * The master pulse settings of a virtual channel of the classic audiometer. Every change is
 * stored and, while the channel sounds, applied at once; the other virtual channel, when it
 * follows this one as tone-switch slave, reads the same values and is updated with it. The
 * object passes itself to the base class as the settings source.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore
{
    internal class PulseSettings : PulseSettingsBase, IPulseSettings
    {
        private readonly VirtualChannel virtualChannel;
        private readonly VirtualChannel otherVirtualChannel;
        private PulsePresentation pulsePresentation = PulsePresentation.Continuous;
        private PulseType pulseType;
        private int onTime = 500;
        private int offTime = 500;
        private int minRandomOffTime = 400;
        private int maxRandomOffTime = 1000;
        private double amPulseLevel = 5;
        private bool amPulseOn;
        private int pulseCount = int.MaxValue;

        public PulseSettings(VirtualChannel virtualChannel, VirtualChannel otherVirtualChannel)
            : base(virtualChannel)
        {
            this.virtualChannel = virtualChannel;
            this.otherVirtualChannel = otherVirtualChannel;
            pulseSettings = this;
        }

        public PulsePresentation PulsePresentation
        {
            get { return pulsePresentation; }
            set { pulsePresentation = value; UpdateIfNecessary(); }
        }

        public PulseType PulseType
        {
            get { return pulseType; }
            set { pulseType = value; UpdateIfNecessary(); }
        }

        public int OnTime
        {
            get { return onTime; }
            set { onTime = value; UpdateIfNecessary(); }
        }

        public int OffTime
        {
            get { return offTime; }
            set { offTime = value; UpdateIfNecessary(); }
        }

        public int MinRandomOffTime
        {
            get { return minRandomOffTime; }
            set { minRandomOffTime = value; }
        }

        public int MaxRandomOffTime
        {
            get { return maxRandomOffTime; }
            set { maxRandomOffTime = value; }
        }

        public double AmPulseLevel
        {
            get { return amPulseLevel; }
            set { amPulseLevel = value; UpdateIfNecessary(); }
        }

        public bool AmPulseOn
        {
            get { return amPulseOn; }
            set
            {
                // Only the AM state changes, so it is sent without a full update.
                amPulseOn = value;
                foreach (var hardwareChannel in virtualChannel.RealHardwareChannels)
                    UpdateOffTime(hardwareChannel);
            }
        }

        public int PulseDelayTime
        {
            get { return delayTime; }
            set { delayTime = value; UpdateIfNecessary(); }
        }

        public int PulseCount
        {
            get { return pulseCount; }
            set { pulseCount = value; UpdateIfNecessary(); }
        }

        public override bool IsMultiPulse
        {
            get
            {
                return pulsePresentation == PulsePresentation.MultiPulse ||
                       pulsePresentation == PulsePresentation.MultiPulseMasking;
            }
        }

        /// <summary>
        /// Applies the settings to this channel and to the other one when it follows this one; a
        /// muted channel gets them at its next unmute.
        /// </summary>
        internal void UpdateIfNecessary()
        {
            Reapply(virtualChannel);
            if (otherVirtualChannel.ToneSwitchSlaveMode)
                Reapply(otherVirtualChannel);
        }

        protected override HardwareControl.Audiometer.PulseMode GetPulseMode()
        {
            switch (pulsePresentation)
            {
                case PulsePresentation.Continuous:
                    return HardwareControl.Audiometer.PulseMode.Continuous;
                case PulsePresentation.Pulse:
                    return HardwareControl.Audiometer.PulseMode.Pulse;
                case PulsePresentation.MultiPulse:
                case PulsePresentation.MultiPulseMasking:
                    return HardwareControl.Audiometer.PulseMode.MultiPulse;
                default:
                    throw new ArgumentException("Pulse presentation unknown.");
            }
        }

        private static void Reapply(VirtualChannel channel)
        {
            if (channel.Mute)
                return;

            channel.Mute = true;
            channel.Mute = false;
        }
    }
}
