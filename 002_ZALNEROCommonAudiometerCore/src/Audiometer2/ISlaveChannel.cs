/*
 * The partner of a channel as its pulse and tone-switch logic sees it: whether it follows this
 * channel, its pulse settings, and the hardware channels it has in use.
 */
using System.Collections.Generic;
using ZALNERO.Common.GeneralHardware.Audiometer;

namespace ZALNERO.Common.AudiometerCore.Audiometer2
{
    internal interface ISlaveChannel
    {
        bool IsSlave { get; }

        IPulseSettings Pulse { get; }

        IEnumerable<SubChannel> SubChannelsInUse { get; }

        IEnumerable<int> GetSlaveIndexes();
    }
}
