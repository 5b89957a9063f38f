/*
 * Registers and unregisters this application as a Noah module through a registration object from
 * ModuleRegistrationFactory. Both methods split the same noahId into manufacturer and module ids,
 * and any exception is logged instead of rethrown.
 */
using System;
using System.Reflection;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Registration;
using DRATELIO.Database.Noah;
using DRATELIO.SybeNo.Class;
using DRATELIO.Common.Logging.Enums;

namespace DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class
{
    public class NoahRegistration
    {
        public static void RegisterModule(int noahId, string appName, string appVersion)
        {
            try
            {
                // The running entry executable becomes the path Noah starts for the module.
                string EXEName = Assembly.GetEntryAssembly().Location;

                IModuleRegistration moduleRegistration = ModuleRegistrationFactory.Create();

                moduleRegistration.ModuleData.ModuleName = appName;

                moduleRegistration.ModuleData.IMCServer = null;

                // The values to be used here and for unregistration need to be identical.

                // set the manufacturer and module IDs
                moduleRegistration.ModuleData.ManufacturerId = (noahId >> 16) & 0xFFFF;

                // The low 16 bits give the module id and the high 16 bits the manufacturer id, so
                // noahId 0x00050003, for example, gives manufacturer 5 and module 3.
                moduleRegistration.ModuleData.ManufacturerModuleId = noahId & 0xFFFF;
                moduleRegistration.ModuleData.ExePath = EXEName;

                moduleRegistration.ModuleData.ButtonDLLPath = Logo.ExePath;
                moduleRegistration.ModuleData.Version = appVersion;
                moduleRegistration.Register();
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Error, typeof(NoahRegistration), "RegisterModule -> Somethings going wrong while registering the module in Noah.", ex);
            }
        }

        public static void UnRegisterModule(int noahId)
        {
            try
            {
                IModuleRegistration reg = ModuleRegistrationFactory.Create();
                reg.ModuleData.ManufacturerId = (noahId >> 16) & 0xFFFF;
                reg.ModuleData.ManufacturerModuleId = noahId & 0xFFFF;
                // Unregistering needs no name, paths or version, because the two ids alone
                // identify the module.
                reg.Unregister();
            }
            catch (Exception ex)
            {
                MessageLogger.Log(LogLevel.Error, typeof(NoahRegistration), "UnRegisterModule -> Somethings going wrong while unregistering the module in Noah.", ex);
            }
        }
    }
}
