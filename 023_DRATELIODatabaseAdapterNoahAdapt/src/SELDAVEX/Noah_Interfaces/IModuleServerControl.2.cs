/*
 * Gives read-only access to an IMC server control, a module server, its action and an integer
 * module id, plus Cleanup.
 */
using HIMSAIMCSERVERCTRLLib;

using System;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IModuleServerControl
    {
        ModuleServer.Action Action { get; }

        IMCServerCtrl ImcServer { get; }

        ModuleServer.ModuleServer ModuleServer { get; }

        int NoahModuleId { get; }

        void Cleanup();
    }
}
