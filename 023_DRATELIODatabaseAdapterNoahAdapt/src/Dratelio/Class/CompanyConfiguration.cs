namespace DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class
{
    using global::SELDAVEX.Common.DatabaseInterface;
    using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
    using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
    using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.SessionGenerators;
    using DRATELIO.Database.Xml.Noah.Enums;
    using System;

    /// <summary>
    /// Provides general communication configuration.
    /// </summary>
    public class CompanyConfiguration : IConfiguration
    {
        /// <inheritdoc/>
        public ModuleId[] SupportedModules { get; set; } = new ModuleId[0];

        /// <summary>
        /// Gets the module id from the action message.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>SELDAVEX module id.</returns>
        public ModuleId GetModuleIDFromAction(INoahXAction action)
        {
            switch ((DataType)action.DataType.Code)
            {
                case DataType.Audio:
                case DataType.AudioAC440:
                    return ModuleId.Audio;
                case DataType.OtoAO:
                case DataType.OtoAccousticIMP:
                    return ModuleId.AOR;
                case DataType.Rotel:
                case DataType.RotelOAE:
                    return ModuleId.OAE;
                case DataType.Z2:
                case DataType.Tymp:
                    return ModuleId.Tymp;
                default:
                    return ModuleId.UnknownModule;
            }
        }

        /// <summary>
        /// Gets the module session generator.
        /// </summary>
        /// <param name="moduleId">The module id.</param>
        /// <param name="moduleServer">The module server.</param>
        /// <returns>Session generator of the module.</returns>
        /// <exception cref="System.NotSupportedException">Module Id '" + moduleId.ToString() + "' is not supported.</exception>
        public ISessionsGenerator GetSessionsFactory(ModuleId moduleId, INoahXModuleInterface moduleServer)
        {
            switch (moduleId)
            {
                case ModuleId.Audio:
                case ModuleId.AOR:
                case ModuleId.OAE:
                case ModuleId.Tymp:
                    return new SessionGenerator(moduleServer, moduleId);
                case ModuleId.Root:
                    return this.GetSessionsFactory(ModuleId.AOR, moduleServer);
                case ModuleId.UnknownModule:
                case ModuleId.Vivosonic:
                case ModuleId.Attenuator:
                case ModuleId.ABR:
                case ModuleId.Masking:
                case ModuleId.ASSR:
                case ModuleId.Psychoacoustics:
                case ModuleId.Speech:
                case ModuleId.AC440:
                case ModuleId.AIDAudiometry:
                case ModuleId.AIDOae:
                    throw new NotSupportedException("Module Id '" + moduleId.ToString() + "' is not supported.");
                default:
                    throw new ArgumentOutOfRangeException("moduleId", moduleId, null);
            }
        }

        /// <summary>
        /// Gets a value indicating whether is action array useful for storing in db.
        /// </summary>
        /// <param name="action">The action.</param>
        /// <returns>Indication if the action should be saved or not.</returns>
        public bool IsActionGroupUsed(INoahXAction action)
        {
            return true;
        }
    }
}
