/*
 * Holds a channel's master pulse settings: on and off times, delay, count, presentation, pulse
 * type and AM level. Changing a value stores it and asks the channel to update its pulse settings.
 * The AM level is also pushed to the hardware pulse of each sub channel in use. For random
 * off-time presentation it listens for the channel's AM pulse changes; each time sound turns off,
 * it waits a random time on a background thread before writing the AM pulse state to the sub
 * channels of this channel, and of the other channel when that one is slaved.
 */
using System.Linq;
using System;
using System.Threading;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.HardwareControl.Audiometer;


namespace ZALNERO.Common.AudiometerCore.Audiometer2.Pulse
{
    /// <summary>
    /// Implements pulse presentation settings for a channel
    /// </summary>
    internal class PulseSettings : PulseSettingsBase, IPulseSettings
    {
        private PulseType pulseType;
        private PulsePresentation pulsePresentation;
        private readonly Channel channel;
        private readonly ISlaveChannel otherChannel;
        private bool allreadyGenerated;
        private Thread randomThread;
        /// <summary>
        /// Random off-time bounds in milliseconds, used by RandomFunction; the defaults give waits
        /// between 400 and 1000 ms.
        /// </summary>
        private int maxRandomOffTime = 1000;
        private int minRandomOffTime = 400;
        private int offTime = 500;
        private int onTime = 500;
        private double amPulseLevel = 5;
        private bool amPulseOn = true;
        private readonly Random random = new Random();
        /// <summary>
        /// int.MaxValue means an unlimited count, in which case CountedPulseHandler does not count
        /// pulses.
        /// </summary>
        private int pulseCount = int.MaxValue;

        public PulseSettings(Channel channel, ISlaveChannel otherChannel, IAudiometerControl audiometerControl) : base(audiometerControl)
        {
            this.channel = channel;
            this.otherChannel = otherChannel;
            // Makes the base class read this instance's values in FindExtraLevel and
            // UpdateAmPulse.
            pulseSettings = this;
            channel.AmPulseChange += OnAmPulseChange;
        }

        public double AmPulseLevel
        {
            get { return amPulseLevel; }
            set
            {
                // There is no equality guard, so every assignment triggers a channel update and a
                // write to every sub channel in use.
                amPulseLevel = value;
                channel.Update(UpdateType.PulseSettings);
                UpdateAmPulseLevel();
            }
        }

        public int MaxRandomOffTime
        {
            get { return maxRandomOffTime; }
            set
            {
                maxRandomOffTime = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        public int MinRandomOffTime
        {
            get { return minRandomOffTime; }
            set
            {
                minRandomOffTime = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        public int OffTime
        {
            get
            {
                return offTime;
            }
            set
            {
                // An unchanged value returns early, so no channel update is requested.
                if (offTime == value)
                {
                    return;
                }
                offTime = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        public int OnTime
        {
            get
            {
                return onTime;
            }
            set
            {
                if (onTime == value)
                {
                    return;
                }
                onTime = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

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
            get{ return pulseCount; }
            set
            {
                if (pulseCount == value)
                {
                    return;
                }
                pulseCount = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        public PulsePresentation PulsePresentation
        {
            get
            {
                return pulsePresentation;
            }
            set
            {
                if (pulsePresentation == value)
                {
                    return;
                }
                pulsePresentation = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        public PulseType PulseType
        {
            get
            {
                return pulseType;
            }
            set
            {
                if (pulseType == value)
                {
                    return;
                }
                pulseType = value;
                channel.Update(UpdateType.PulseSettings);
            }
        }

        /// <summary>
        /// Gets if Am pulse is on
        /// </summary>
        public bool AmPulseOn
        {
            get { return amPulseOn; }
            set
            {
                // Requests the AmPulse update type instead of PulseSettings.
                amPulseOn = value;
                channel.Update(UpdateType.AmPulse);
            }
        }

        /// <summary>
        /// Updates am pulse amplitude on active sub channels
        /// </summary>
        private void UpdateAmPulseLevel()
        {
            channel
                .SubChannelsInUse.Select(subChannel => audiometerControl[subChannel.Index].Pulse)
                .ToList()
                .ForEach(
                    pulse =>
                    {
                        pulse.AmPulseLevel = amPulseLevel;
                        pulse.Apply();
                    });
        }

        /// <summary>
        /// Updates the AM-pulse generation function when the sound status has changed to off
        /// </summary>
        private void OnAmPulseChange(bool soundOn)
        {
            // Only the change to sound off starts a random wait; sound on and other presentations
            // do nothing here.
            if (pulsePresentation == PulsePresentation.InterruptedRandomOffTime && !soundOn)
            {
                GenerateRandomSignal();
            }
        }

        /// <summary>
        /// Starts a new thread to generate am pulse if not already allready generated
        /// </summary>
        private void GenerateRandomSignal()
        {
            // The flag allows at most one waiting thread at a time. Further off events during the
            // wait are ignored until RandomFunction clears the flag.
            if (allreadyGenerated)
            {
                return;
            }
            allreadyGenerated = true;
            randomThread = new Thread(RandomFunction) { Name = "Random function thread" };
            randomThread.Start();
        }

        /// <summary>
        /// Generates am pulse
        /// </summary>
        private void RandomFunction()
        {
            // The wait is the minimum plus a random fraction of the range: with 400 and 1000 and
            // NextDouble 0.5, it is 0.5 × 600 + 400 = 700 ms.
            Thread.Sleep(Convert.ToInt32(random.NextDouble() * (maxRandomOffTime - minRandomOffTime) + minRandomOffTime));
            foreach (var subChannel in channel.SubChannelsInUse)
            {
                UpdateAmPulse(subChannel);
            }
            // A slaved second channel receives the same AM state at the same moment, so both
            // channels follow one random timing.
            if (otherChannel.IsSlave)
            {
                foreach (var subChannel in otherChannel.SubChannelsInUse)
                {
                    UpdateAmPulse(subChannel);
                }
            }
            allreadyGenerated = false;
        }

        internal override PulseMode GetPulseMode()
        {
            switch (pulsePresentation)
            {
                case PulsePresentation.Continuous:
                    return PulseMode.Continuous;
                // Both interrupted variants use the same hardware mode; the random off time comes
                // from RandomFunction switching the AM pulse.
                case PulsePresentation.Interrupted: //AM
                case PulsePresentation.InterruptedRandomOffTime://Random
                    return PulseMode.Interrupted;
                case PulsePresentation.SingleOrMulti: //SM Pulse and Multi Pulse
                    return PulseMode.SingleOrMulti;
                default:
                    throw new ArgumentException("Pulse presentation unknown.");
            }
        }
    }
}
