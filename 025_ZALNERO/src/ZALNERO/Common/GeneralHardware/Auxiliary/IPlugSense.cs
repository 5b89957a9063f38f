/*
 * Tracks plugs by string name: it answers whether a plug is inserted and raises an event on
 * insertion and on removal.
 */
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    using System;

    public interface IPlugSense
    {
        bool IsPlugInserted(string plug);

        event Action<string> PlugInserted;

        event Action<string> PlugRemoved;
    }
}
