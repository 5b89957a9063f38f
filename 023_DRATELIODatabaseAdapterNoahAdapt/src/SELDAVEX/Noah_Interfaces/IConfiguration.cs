/*
 * Per-configuration answers the adapter asks for: the supported modules, whether an action's
 * ActionGroup applies, the module of an action, and the session factory for a module.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IConfiguration
    {
        ModuleId[] SupportedModules { get; }

        bool IsActionGroupUsed(INoahXAction action);

        ModuleId GetModuleIDFromAction(INoahXAction action);

        ISessionsGenerator GetSessionsFactory(ModuleId moduleId, INoahXModuleInterface moduleServer);
    }
}
