/*
 * Registers a module with the clinic database host (DatabaseType Atlas) by the registration file
 * that the host reads from its Applications folder: the ADI adapter's registration service, which
 * writes and deletes that file and needs the host's service to be installed. The modules come as
 * their Guids alone, so the host lists each under the suite's name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.OtoAccessAdapter
{
    public class OtoAccessRegistrationService : AdiRegistrationService, IModuleRegistrationService
    {
        public OtoAccessRegistrationService(string applicationGuid, IEnumerable<string> moduleGuids, string registerArg, string unregisterArg)
            : base(
                applicationGuid,
                moduleGuids.Select(moduleGuid => new KeyValuePair<Guid, MeasurementCategory>(Guid.Parse(moduleGuid), MeasurementCategory.Multiple)),
                registerArg,
                unregisterArg)
        {
        }

        /// <summary>
        /// Answers IModuleRegistrationService.Type in place of the base's ADI.
        /// </summary>
        public new DatabaseType Type => DatabaseType.Atlas;
    }
}
