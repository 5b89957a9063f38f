/*
 * Turns a raw COM interface pointer to the host's module server into an IModuleServerControl, and
 * takes over ownership of that pointer.
 */
using HIMSAIMCSERVERCTRLLib;
using ModuleServer;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.Class
{
    public class RemoteServerControl : IModuleServerControl
    {
         private readonly IModuleServer m_moduleServer;

        public RemoteServerControl(System.IntPtr unmanagedReference)
        {
            // This is just the reverse of what is done in ROT but unfortunately
            // we don't have access to that method so we have to reimplement it

            object objectForIUnknown = System.Runtime.InteropServices.Marshal.GetObjectForIUnknown(unmanagedReference);

            // The direct cast throws InvalidCastException if the pointer does not refer to a
            // ModuleServer.
            m_moduleServer = (global::ModuleServer.ModuleServer)objectForIUnknown;

            // The runtime wrapper holds its own reference, so releasing the passed one keeps the
            // object alive. The caller must not release that pointer again.
            System.Runtime.InteropServices.Marshal.Release(unmanagedReference);
        }

        public void Cleanup()
        {
            throw new System.NotSupportedException();
        }

        public ModuleServer.ModuleServer ModuleServer => m_moduleServer as ModuleServer.ModuleServer;

        public IMCServerCtrl ImcServer => null;

        /// <summary>
        /// In this class, ImcServer and Action always return null and NoahModuleId always returns
        /// 0.
        /// </summary>
        public Action Action => null;
        public int NoahModuleId => 0;
    }
}
