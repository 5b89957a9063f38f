/*
 * Bundles the host objects a module interface needs: the module server, the IMC server control,
 * the start action and the module id, plus Cleanup. RemoteServerControl implements it, and
 * ModuleServerFactory passes it to Noah4ModuleInterface.
 */
using System;
using ModuleServer;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IModuleServerControl
    {
        void Cleanup();

        ModuleServer.ModuleServer ModuleServer { get; }

        HIMSAIMCSERVERCTRLLib.IMCServerCtrl ImcServer { get; }

        ModuleServer.Action Action { get; }

        int NoahModuleId { get; }
    }
}
