/*
 * Registers or unregisters the application with the installed server by writing or deleting an XML
 * registration file through ModuleRegistrationWriter. Both operations first require
 * AdiProxy.IsInstalled; when it is false they return false and leave the file untouched. The Try
 * variants wrap them, log any exception to the optional logger and return false instead of
 * throwing.
 */
namespace DRATELIO.Database.Adapter.AdiAdapter
{
    using System;
    using System.Collections.Generic;
    using Class;
    using DataManagement.Enums;
    using DataManagement.Interface;
    using SELDAVEX.Common.DatabaseInterface;
    using DRATELIO.Common.Logging.Interface;

    public class AdiRegistrationService : IModuleRegistrationService
    {
        public AdiRegistrationService(string applicationGuid, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules, string registerArg, string unregisterArg)
        {
            this.ApplicationGuid = applicationGuid;
            this.RegisterArg = registerArg;
            this.UnregisterArg = unregisterArg;
            this.SupportedModules = supportedModules;
        }

        public DatabaseType Type => DatabaseType.ADI;

        public string RegisterArg { get; }

        public string UnregisterArg { get; }

        protected string ApplicationGuid { get; }

        protected IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; }

        public bool RegisterModule(ILogger logger = null)
        {
            if (!AdiProxy.IsInstalled)
            {
                return false;
            }

            // Exceptions from writing, such as a malformed GUID string or an IO error, propagate.
            // Save logs them before rethrowing, so through TryRegisterModule the same error is
            // logged twice.
            ModuleRegistrationWriter.WriteRegistrationFile(this.ApplicationGuid, this.SupportedModules, logger);
            return true;
        }

        public bool TryRegisterModule(ILogger logger = null)
        {
            try
            {
                // When the service is missing, false is returned without logging; only exceptions
                // are logged.
                return RegisterModule(logger);
            }
            catch (Exception error)
            {
                logger?.LogError(typeof(AdiRegistrationService), "ADI Module can't be registered", error);
                return false;
            }
        }

        public bool TryUnregisterModule(ILogger logger = null)
        {
            try
            {
                return UnregisterModule(logger);
            }
            catch (Exception error)
            {
                logger?.LogError(typeof(AdiRegistrationService), "ADI Module can't be unregistered", error);
                return false;
            }
        }

        public bool UnregisterModule(ILogger logger = null)
        {
            if (!AdiProxy.IsInstalled)
            {
                return false;
            }

            // DeleteRegistrationFile swallows its own errors, so success is judged afterwards by
            // whether the file still exists.
            ModuleRegistrationWriter.DeleteRegistrationFile(this.ApplicationGuid, logger);
            return !IsModuleRegistered();
        }

        public bool IsModuleRegistered()
        {
            // Checks only for the file, not whether the service is installed.
            return ModuleRegistrationWriter.RegistrationFileExists(this.ApplicationGuid);
        }
    }
}
