// ReSharper disable once CheckNamespace
namespace ZALNERO.Common.GeneralHardware.Auxiliary
{
    /// <summary>
    /// Maps a plug given by its name to a numeric id returned as a long.
    /// </summary>
    public interface IConnectorIdentification
    {
        long GetId(string plugName);
    }
}
