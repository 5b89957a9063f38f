/*
 * Registers and unregisters this module with the host database and reports the outcome as a bool.
 * The Try methods wrap the plain ones and turn any exception into a logged error and a false
 * result. The plain methods let exceptions pass, and they return false without acting when
 * NOAH4Proxy.IsInstalled is false. Registration sends NoahId with the application's friendly name
 * and build version; unregistration sends NoahId alone.
 */
using System;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.DataManagement.Interface;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.Database.Adapter.NoahAdapter.Class
{
    public class NOAH4RegistrationService : IModuleRegistrationService
    {
        public NOAH4RegistrationService(int noahId, string registerArg, string unregisterArg)
        {
            this.NoahId = noahId;
            this.RegisterArg = registerArg;
            this.UnregisterArg = unregisterArg;
        }

        public DatabaseType Type => DatabaseType.Noah4;

        protected int NoahId { get; }

        public string RegisterArg { get; set; }

        public string UnregisterArg { get; set; }

        /// <summary>
        /// Tries to register the module.
        /// </summary>
        /// <returns>
        ///   <para>NOAH4: <see langword="true"/> for success; <see langword="false"/> for failure</para>
        /// </returns>
        public bool TryRegisterModule(ILogger logger = null)
        {
            try
            {
                // Without a logger, the failure is not recorded, but false is still returned.
                return this.RegisterModule(logger);
            }
            catch (Exception ex)
            {
                logger?.LogError(typeof(NOAH4RegistrationService), "Noah Module can't be registered", ex);
            }

            return false;
        }

        /// <summary>
        /// Registers the module.
        /// </summary>
        /// <returns>
        ///   <para>NOAH4: <see langword="true"/> for success; <see langword="false"/> for failure</para>
        /// </returns>
        public bool RegisterModule(ILogger logger = null)
        {
            if (NOAH4Proxy.IsInstalled)
            {
                // true only means the call completed; a failure inside NoahRegistration arrives as
                // an exception, not as false.
                NoahRegistration.RegisterModule(this.NoahId, ApplicationInfo.FriendlyName, ApplicationInfo.BuildVersion);
                return true;
            }

            // When the host is not installed, nothing is called.
            return false;
        }

        /// <summary>
        ///   <para>NOAH4: <see langword="true"/> for success; <see langword="false"/> for failure</para>
        /// </summary>
        public bool TryUnregisterModule(ILogger logger = null)
        {
            try
            {
                // Same pattern as TryRegisterModule: an exception becomes a logged error and
                // false.
                return this.UnregisterModule(logger);
            }
            catch (Exception ex)
            {
                logger?.LogError(typeof(NOAH4RegistrationService), "Noah Module can't be unregistered", ex);
            }

            return false;
        }
        /// <summary>
        ///   <para>NOAH4: <see langword="true"/> for success; <see langword="false"/> for failure</para>
        /// </summary>
        public bool UnregisterModule(ILogger logger = null)
        {
            if (NOAH4Proxy.IsInstalled)
            {
                NoahRegistration.UnRegisterModule(this.NoahId);
                return true;
            }

            return false;
        }
    }
}
