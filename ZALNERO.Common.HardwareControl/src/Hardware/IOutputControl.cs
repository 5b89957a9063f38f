/*
 * The device's output channels. A channel is routed to one output transducer at a time.
 */
using System.Collections.Generic;

namespace ZALNERO.Common.HardwareControl.Hardware
{
    public interface IOutputControl
    {
        IOutput this[int index] { get; }

        int NumberOfOutputChannels { get; }

        IEnumerable<OutputTransducer> SupportedOutputs { get; }

        /// <summary>
        /// Output channel wired to each transducer, -1 for one that any channel can drive; empty
        /// when the channels are assigned freely.
        /// </summary>
        IDictionary<OutputTransducer, int> FixedChannelMapping { get; }
    }
}
