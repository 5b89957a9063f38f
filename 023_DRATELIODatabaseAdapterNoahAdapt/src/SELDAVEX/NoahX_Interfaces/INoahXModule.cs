/*
 * A host module as an action or a session filter refers to it. The Noah 4 wrappers do not support
 * it, so it carries no members.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces
{
    public interface INoahXModule
    {
    }
}
