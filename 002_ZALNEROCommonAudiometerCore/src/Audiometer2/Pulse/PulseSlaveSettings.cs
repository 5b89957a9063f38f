/*
 * Makes a second channel follow the master channel's pulse settings. Every value except the pulse
 * delay is read from the master, and setting any of them throws NotSupportedException. When this
 * channel is in pulse tone-switch mode and the master is multi-pulse, on and off times are
 * swapped. The delay time is kept per channel and triggers a channel update when it changes.
 */
using System;
using ZALNERO.Common.AudiometerCore.Extentions;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Pulse
{
    /// <summary>
    /// Implements pulse presentation settings for a channel
    /// </summary>
    internal class PulseSlaveSettings : PulseSettingsBase, IPulseSettings
    {
        private readonly Channel channel;
        private readonly IPulseSettings masterSettings;

        public PulseSlaveSettings(Channel channel, IAudiometerControl audiometerControl, IPulseSettings masterSettings)
            : base(audiometerControl)
        {
            this.channel = channel;
            this.masterSettings = masterSettings;
            pulseSettings = this;
        }

        public PulsePresentation PulsePresentation
        {
            get { return masterSettings.PulsePresentation; }
            set
            {
                throw new NotSupportedException("Cannot set values in pulse slave mode");
            }
        }

        public PulseType PulseType
        {
            get { return masterSettings.PulseType; }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        public int OnTime
        {
            get
            {
                // Example of the swap: master on 200 ms and off 300 ms gives this channel on 300
                // ms and off 200 ms, placing its pulses in the master's gaps. In any other case
                // the master values pass through unchanged.
                if (channel.ToneSwitchMode == ToneSwitchMode.Pulse && masterSettings.IsMultiPulse())
                {
                    return masterSettings.OffTime;
                }

                return masterSettings.OnTime;
            }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        public int OffTime
        {
            get
            {
                if (channel.ToneSwitchMode == ToneSwitchMode.Pulse && masterSettings.IsMultiPulse())
                {
                    return masterSettings.OnTime;
                }
                return masterSettings.OffTime;
            }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        /// <summary>
        /// Stored in the base delayTime, so this channel's delay can differ from the master's.
        /// </summary>
        public int PulseDelayTime
        {
            get
            {
                return delayTime;
            }
            set
            {
                if (delayTime == value)
                {
                    return;
                }
                delayTime = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        public int PulseCount
        {
            get { return masterSettings.PulseCount; }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        public int MinRandomOffTime
        {
            get { return masterSettings.MinRandomOffTime; }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        public int MaxRandomOffTime
        {
            get { return masterSettings.MaxRandomOffTime; }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        public double AmPulseLevel
        {
            get { return masterSettings.AmPulseLevel; }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        public bool AmPulseOn
        {
            get { return masterSettings.AmPulseOn; }
            set { throw new NotSupportedException("Cannot set values in pulse slave mode"); }
        }

        /// <summary>
        /// Gets the pulse mode
        /// </summary>
        /// <returns>PulseMode</returns>
        internal override PulseMode GetPulseMode()
        {
            // This mapping differs from the master's: random off time is treated like single/multi
            // here, not interrupted. In pulse tone-switch mode, both single/multi and random off
            // time become MultiPulse.
            switch (masterSettings.PulsePresentation)
            {
                case PulsePresentation.Continuous:
                    return PulseMode.Continuous;
                case PulsePresentation.Interrupted:
                    return PulseMode.Interrupted;
                case PulsePresentation.SingleOrMulti:
                case PulsePresentation.InterruptedRandomOffTime:
                    return channel.ToneSwitchMode != ToneSwitchMode.Pulse ? PulseMode.SingleOrMulti : PulseMode.MultiPulse;
               default:
                    throw new ArgumentException("Pulse presentation unknown.");
            }
        }
    }
}
