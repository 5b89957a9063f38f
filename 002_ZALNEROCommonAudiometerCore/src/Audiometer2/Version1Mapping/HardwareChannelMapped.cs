/*
 * Exposes one output slot of a newer channel as a legacy hardware channel: index 0 is the primary
 * output, and indices 1 and 2 are the first and second secondary outputs. Output and transducer
 * type are picked by index. Level, signal type, tone switch and extended range go to the channel
 * itself, so the three adapters over one channel share these values. Frequency goes to the whole
 * device. Channel events are relayed to this object's own events.
 */
using System;
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;
using ZALNERO.Common.GeneralHardware.Audiometer.Calibration;

namespace ZALNERO.Common.AudiometerCore.Audiometer2.Version1Mapping
{
    public class HardwareChannelMapped : IHardwareChannel
    {
        private readonly IAudiometer2 audiometer2;
        /// <summary>
        /// Selects the slot as 0, 1 or 2. With any other value, Output and TransducerType throw
        /// ArgumentException when they are used, not at construction.
        /// </summary>
        private readonly int index;

        public HardwareChannelMapped(IAudiometer2 audiometer2, IChannel channel, int index)
        {
            this.audiometer2 = audiometer2;
            this.index = index;
            Channel = channel;

            // ReSharper disable CSharpWarnings::CS0067
            channel.VuMeterData += value => VuMeterData(value);
            channel.SoundChange += value => SoundChange(value);
            channel.AmPulseChange += value => AmPulseChange(value);
        }

        public IChannel Channel { get; private set; }

        /// <summary>
        /// Each event starts with an empty handler, so the relays in the constructor can raise it
        /// when nobody has subscribed.
        /// </summary>
        public event VuMeterDelegate VuMeterData = i => { };

        public event SoundChangeDelegate SoundChange = i => { };

        public event SoundChangeDelegate AmPulseChange = i => { };

        public bool ToneSwitch
        {
            get
            {
                return Channel.ToneSwitch;
            }
            set
            {
                Channel.ToneSwitch = value;
            }
        }

        public OutputTransducer Output
        {
            get
            {
                return GetOutput();
            }
            set
            {
                SetOutput(value);
            }
        }

        public SignalType SignalType
        {
            get
            {
                return Channel.SignalType;
            }
            set
            {
                Channel.SignalType = value;
            }
        }

        public TransducerType TransducerType
        {
            get { return GetTransducerType(); }
        }

        /// <summary>
        /// Writes the shared channel level, so setting the level through slot 1 also changes what
        /// slot 0 reads.
        /// </summary>
        public double Level
        {
            get
            {
                return Channel.Level;
            }
            set
            {
                Channel.Level = value;
            }
        }

        public bool ExtendedRange
        {
            get
            {
                return Channel.ExtendedRange;
            }
            set
            {
                Channel.ExtendedRange = value;
            }
        }

        public int Frequency
        {
            get
            {
                // Frequency belongs to the whole device: after a set, every adapter on every
                // channel reads the new value.
                return audiometer2.Frequency;
            }
            set
            {
                audiometer2.Frequency = value;
            }
        }

        /// <summary>
        /// Both per-frequency limits throw; only the channel-wide MinLevel and MaxLevel are
        /// available.
        /// </summary>
        public double GetMinLevel(int frequency)
        {
            throw new NotImplementedException("GetMinLevel is not implemented");
        }

        public double GetMaxLevel(int frequency)
        {
            throw new NotImplementedException("GetMaxLevel is not implemented");
        }

        public double MinLevel
        {
            get
            {
                return Channel.MinLevel;
            }
        }

        public double MaxLevel
        {
            get
            {
                return Channel.MaxLevel;
            }
        }

        public ExtendedRangeMode ExtendedRangeMode
        {
            get
            {
                // Indexed directly with the slot number rather than through a switch, so
                // ExtendedRangeModes needs an entry for every slot in use.
                return Channel.ExtendedRangeModes[index];
            }
        }

        public IEnumerable<int> CalibratedFrequencies
        {
            get
            {
                return Channel.CalibratedFrequencies;
            }
        }

        public IEnumerable<LevelInfo> MaxLevels
        {
            get
            {
                return Channel.MaxLevels;
            }
        }

        /// <summary>
        /// Maps the slot to a field; for example, index 2 reads SecondaryOutputs[1], the second
        /// secondary output.
        /// </summary>
        private OutputTransducer GetOutput()
        {
            switch (index)
            {
                case 0:
                    return Channel.Output;

                case 1:
                    return Channel.SecondaryOutputs[0];

                case 2:
                    return Channel.SecondaryOutputs[1];

                default:
                    throw new ArgumentException(string.Format("Field index is invalid: {0}", index));
            }
        }

        /// <summary>
        /// For secondary slots the value is written into an element of the channel's existing
        /// array, so that array must hold at least two entries; Audiometer1Mapped creates arrays of
        /// that size.
        /// </summary>
        private void SetOutput(OutputTransducer value)
        {
            switch (index)
            {
                case 0:
                    Channel.Output = value;
                    break;

                case 1:
                    Channel.SecondaryOutputs[0] = value;
                    break;

                case 2:
                    Channel.SecondaryOutputs[1] = value;
                    break;

                default:
                    throw new ArgumentException(string.Format("Field index is invalid: {0}", index));
            }
        }

        /// <summary>
        /// Uses the same slot mapping as GetOutput, but over SecondaryTransducerTypes.
        /// </summary>
        private TransducerType GetTransducerType()
        {
            switch (index)
            {
                case 0:
                    return Channel.TransducerType;

                case 1:
                    return Channel.SecondaryTransducerTypes[0];

                case 2:
                    return Channel.SecondaryTransducerTypes[1];

                default:
                    throw new ArgumentException(string.Format("Field index is invalid: {0}", index));
            }
        }
    }
}
