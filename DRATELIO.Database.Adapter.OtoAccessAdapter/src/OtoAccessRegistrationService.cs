/*
 * Registers a module with the clinic database host (DatabaseType Atlas) by the registration file
 * that the host reads from its Applications folder, written and deleted as the ADI adapter does.
 * The modules come as their Guids alone, so the host lists each under the suite's name.
 * Registering and unregistering need the host's service to be installed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.Database.Adapter.AdiAdapter.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.OtoAccessAdapter
{
    public class OtoAccessRegistrationService : IModuleRegistrationService
    {
        private readonly string m_applicationGuid;
        private readonly IEnumerable<string> m_moduleGuids;

        public OtoAccessRegistrationService(string applicationGuid, IEnumerable<string> moduleGuids, string registerArg, string unregisterArg)
        {
            m_applicationGuid = applicationGuid;
            m_moduleGuids = moduleGuids;
            RegisterArg = registerArg;
            UnregisterArg = unregisterArg;
        }

        public DatabaseType Type => DatabaseType.Atlas;

        public string RegisterArg { get; }

        public string UnregisterArg { get; }

        public bool RegisterModule(ILogger logger = null)
        {
            if (!AdiProxy.IsInstalled)
            {
                return false;
            }

            ModuleRegistrationWriter.WriteRegistrationFile(
                m_applicationGuid,
                m_moduleGuids.Select(moduleGuid => new KeyValuePair<Guid, MeasurementCategory>(Guid.Parse(moduleGuid), MeasurementCategory.Multiple)),
                logger);
            return true;
        }

        public bool TryRegisterModule(ILogger logger = null)
        {
            try
            {
                return RegisterModule(logger);
            }
            catch (Exception error)
            {
                logger?.LogError(typeof(OtoAccessRegistrationService), "Module can't be registered", error);
                return false;
            }
        }

        public bool UnregisterModule(ILogger logger = null)
        {
            if (!AdiProxy.IsInstalled)
            {
                return false;
            }

            ModuleRegistrationWriter.DeleteRegistrationFile(m_applicationGuid, logger);
            return true;
        }

        public bool TryUnregisterModule(ILogger logger = null)
        {
            try
            {
                return UnregisterModule(logger);
            }
            catch (Exception error)
            {
                logger?.LogError(typeof(OtoAccessRegistrationService), "Module can't be unregistered", error);
                return false;
            }
        }

        public bool IsModuleRegistered()
        {
            return ModuleRegistrationWriter.RegistrationFileExists(m_applicationGuid);
        }
    }
}
