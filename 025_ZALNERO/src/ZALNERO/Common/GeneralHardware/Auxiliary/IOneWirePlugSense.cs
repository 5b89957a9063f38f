/*
 * Reports whether a plug is inserted for an audiometer OutputTransducer, and raises PlugInserted
 * and PlugRemoved events that carry that transducer.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    using ZALNERO.Common.GeneralHardware.Audiometer;

    public interface IOneWirePlugSense
    {
        bool IsPlugInserted(OutputTransducer outputTransducer);

        event Action<OutputTransducer> PlugInserted;

        event Action<OutputTransducer> PlugRemoved;
    }
}
