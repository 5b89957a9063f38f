/*
 * Reads a ulong unique id for an audiometer OutputTransducer. Plug changes are reported through
 * separate events for correct insertion, incorrect insertion and removal, and GetState returns the
 * current PlugState for a transducer.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    using ZALNERO.Common.GeneralHardware.Audiometer;

    /// <summary>
    /// Disconnected is the first member, so it is 0 and the default PlugState.
    /// </summary>
    public enum PlugState
    {
        Disconnected,
        CorrectConnected,
        IncorrectConnected,
        Swapped,
        NoIdConnected
    }

    public interface IUniqueIdReader
    {
        ulong ReadUniqueId(OutputTransducer outputTransducer);

        event Action<OutputTransducer> CorrectPlugInserted;

        event Action<OutputTransducer> IncorrectPlugInserted;

        event Action<OutputTransducer> PlugRemoved;

        PlugState GetState(OutputTransducer outputTransducer);        
    }
}
