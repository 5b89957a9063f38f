/*
 * Builds the host module interface that sessions and users read from. It wraps the given server
 * control and module id in a Noah4ModuleInterface.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.Class
{
    using DataManagement.Interface;
    using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
    using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah4_Implementation;
    using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
    using DRATELIO.SybeNo.Class;
    using DRATELIO.SybeNo.Interface;
    using Dratelio.Class;

    public static class ModuleServerFactory
    {
        public static INoahXModuleInterface Create(IModuleServerControl moduleServercontrol, int moduleID)
        {
            return Select(moduleServercontrol, moduleID);
        }

        /// <summary>
        /// Always returns a Noah4ModuleInterface. moduleID is passed on to it and plays no part in
        /// choosing the type.
        /// </summary>
        private static INoahXModuleInterface Select(IModuleServerControl moduleServercontrol, int moduleID)
        {
            return new Noah4ModuleInterface(moduleServercontrol,moduleID);
        }
    }
}
