/*
 * Presents one newer channel as a legacy virtual channel built from three hardware-channel
 * adapters: slot 0 for the primary output and slots 1 and 2 for the secondary outputs. Settings
 * are split. Tone switch, level, signal type, extended range, pulse and secondary filter go to the
 * channel. Mute, level mode, frequency and filter choice go to the whole device, so those setters
 * affect both legacy virtual channels at once.
 */
using System;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    internal class VirtualChannelMapped : IVirtualChannel
    {
        private readonly IAudiometer2 audiometer2;
        private readonly IChannel channel;

        public VirtualChannelMapped(IAudiometer2 audiometer2, IChannel channel)
        {
            this.audiometer2 = audiometer2;
            this.channel = channel;
            // All three adapters wrap the same channel, so they share its level and signal type
            // and differ only in output slot.
            HardwareChannel1 = new HardwareChannelMapped(audiometer2, channel, 0);
            HardwareChannel2 = new HardwareChannelMapped(audiometer2, channel, 1);
            HardwareChannel3 = new HardwareChannelMapped(audiometer2, channel, 2);
        }

        public IHardwareChannel HardwareChannel1 { get; private set; }

        public IHardwareChannel HardwareChannel2 { get; private set; }

        public IHardwareChannel HardwareChannel3 { get; private set; }

        public ToneSwitchMode ToneSwitchMode
        {
            get
            {
                return channel.ToneSwitchMode;
            }
            set
            {
                channel.ToneSwitchMode = value;
            }
        }

        public IPulseSettings Pulse
        {
            get
            {
                return channel.Pulse;
            }
        }

        /// <summary>
        /// The getter reports the channel's own filter, but the setter sends a device-wide priority
        /// list instead, so the value read back need not equal the value written.
        /// </summary>
        public FilterType FilterType
        {
            get
            {
                return channel.FilterType;
            }
            set
            {
                audiometer2.FilterPriority = GetFilterPriority(value);
            }
        }
        
        public SecondaryFilterType SecondaryFilterType
        {
            get
            {
                return channel.SecondaryFilterType;
            }
            set
            {
                channel.SecondaryFilterType = value;
            }
        }

        /// <summary>
        /// Mute pauses and resumes the whole device, so muting one virtual channel also silences
        /// the other, and reading Mute returns the device's pause state.
        /// </summary>
        public bool Mute
        {
            get
            {
                return audiometer2.IsPaused;
            }
            set
            {
                if (value)
                    audiometer2.Pause();
                else
                    audiometer2.Resume();
            }
        }

        public LevelMode LevelMode
        {
            get
            {
                return audiometer2.LevelMode;
            }
            set
            {
                audiometer2.LevelMode = value;
            }
        }

        /// <summary>
        /// This and the following members are write-only; their values can be read back through the
        /// hardware-channel adapters, which read the shared channel or the device.
        /// </summary>
        public bool ToneSwitch
        {
            set
            {
                channel.ToneSwitch = value;
            }
        }

        public double Level
        {
            set
            {
                channel.Level = value;
            }
        }
        
        public SignalType SignalType
        {
            set
            {
                channel.SignalType = value;
            }
        }

        public int Frequency
        {
            set
            {
                audiometer2.Frequency = value;
            }
        }

        public bool ExtendedRange
        {
            set
            {
                channel.ExtendedRange = value;
            }
        }

        public void SetHearingLossLevel(int frequency, double level)
        {
            throw new NotImplementedException("Hearing loss level is not yet implemented");
        }

        /// <summary>
        /// Turns a requested filter into an ordered fallback list that ends in None. One and
        /// PermanentRing both give [One, None], None gives [None], and SharedRing gives
        /// [SharedRing, One, None]. PermanentRing itself never appears in a list, and any other
        /// value throws ArgumentOutOfRangeException.
        /// </summary>
        private static FilterType[] GetFilterPriority(FilterType value)
        {
            switch (value)
            {
                case FilterType.One:
                case FilterType.PermanentRing:
                    return new[] {FilterType.One, FilterType.None};

                case FilterType.None:
                    return new[] {FilterType.None};

                case FilterType.SharedRing:
                    return new[] { FilterType.SharedRing, FilterType.One, FilterType.None };

                default:
                    throw new ArgumentOutOfRangeException("value", string.Format("GetFilterPriority, {0} unknown.", value));
            }
        }
    }
}
