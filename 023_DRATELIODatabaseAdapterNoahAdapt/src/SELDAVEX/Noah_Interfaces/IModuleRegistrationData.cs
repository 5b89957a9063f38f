/*
 * Describes one module's registration as settable properties: file and command paths, manufacturer
 * and module ids, category, name, version and print handler, plus lists of data types it can make
 * or show and of protocols.
 */
using System.Collections.Generic;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces
{
    public interface IModuleRegistrationData
    {
        string ButtonDLLPath { get; set; }

        /// <summary>
        /// CanMake and CanShow use the same element type, so each entry is a pair of short codes.
        /// </summary>
        List<IModuleRegistrationDataType> CanMake { get; set; }

        List<IModuleRegistrationDataType> CanShow { get; set; }

        string ExePath { get; set; }

        string HelpPath { get; set; }

        string IMCServer { get; set; }

        int ManufacturerId { get; set; }

        int ManufacturerModuleId { get; set; }

        int ModuleCategory { get; set; }

        string ModuleName { get; set; }

        string PrintHandler { get; set; }

        List<IModuleRegistrationProtocol> Protocols { get; set; }

        string UninstallCmd { get; set; }

        string Version { get; set; }
    }
}
