/*
 * Serves as the paired channel when there is no second channel: it is never slave, has no
 * sub-channels in use and no slave indexes. Because it is not a Channel, Channel.GetChannelOrder
 * treats the pair as this channel alone, and UpdateToneSwitch adds no indexes from it.
 */
using ZALNERO.Common.GeneralHardware.Audiometer;
using System.Collections.Generic;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    /// <summary>
    /// Dummy class that implements the ISlaveChannel interface for situations
    /// where a Mono audiometer is implemented, since the interface is needed but
    /// not the funcionality of the object.
    /// </summary>
    internal class DummyChannel : ISlaveChannel
    {
        /// <summary>
        /// Instatiates the DummyChannel class.
        /// </summary>
        public DummyChannel()
        {
            Pulse = new DummyPulseSettings();
        }

        public bool IsSlave
        {
            get { return false; }
        }

        public IPulseSettings Pulse { get; private set; }

        public IEnumerable<SubChannel> SubChannelsInUse
        {
            // An empty iterator, so anything that enumerates it sees no sub-channels.
            get { yield break; }
        }

        public IEnumerable<int> GetSlaveIndexes()
        {
            yield break;
        }

        /// <summary>
        /// Private class to implement a Dummy PulseSettings object.
        /// </summary>
        private class DummyPulseSettings : IPulseSettings
        {
            /// <summary>
            /// These properties only store and return values; nothing in this class acts on them.
            /// </summary>
            public PulsePresentation PulsePresentation { get; set; }
            public PulseType PulseType { get; set; }
            public int OnTime { get; set; }
            public int OffTime { get; set; }
            public int MinRandomOffTime { get; set; }
            public int MaxRandomOffTime { get; set; }
            public double AmPulseLevel { get; set; }
            public bool AmPulseOn { get; set; }
            public int PulseDelayTime { get; set; }
            public int PulseCount { get; set; }
        }
    }
}
