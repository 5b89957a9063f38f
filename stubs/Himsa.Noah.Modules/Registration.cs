// Stand-in for the host's module registration (Himsa.Noah.Modules.Registration): a module
// registers its name, program, button file and data types with the host and unregisters by its
// manufacturer and module ids. The registrations are kept in NoahHost.RegisteredModules.
using System;
using System.Collections.Generic;

namespace Himsa.Noah.Modules
{
    public class RegistrationData : IDisposable
    {
        public string ModuleName { get; set; }

        public int ModuleCategory { get; set; }

        public string ExePath { get; set; }

        public int ManufacturerId { get; set; }

        public int ManufacturerModuleId { get; set; }

        public string ButtonDLLPath { get; set; }

        public string HelpPath { get; set; }

        public string PrintHandler { get; set; }

        public bool Show { get; set; }

        public List<Registration.DataType> ActionMake { get; set; }

        public List<Registration.DataType> ActionShow { get; set; }

        public List<Registration.Protocol> Protocols { get; set; }

        public string IMCServer { get; set; }

        public string Version { get; set; }

        public string UninstallCmd { get; set; }

        public void Dispose()
        {
        }
    }

    public class Registration : IDisposable
    {
        public class DataType
        {
            public short DataFmtStd { get; set; }

            public short DataTypeCode { get; set; }
        }

        public class Protocol
        {
            public short Code { get; set; }

            public List<DataType> DataTypes { get; set; }
        }

        /// <summary>Registers the module, replacing an earlier registration with the same ids. A module needs a name and a program.</summary>
        public bool RegisterModule(RegistrationData registrationData)
        {
            if (string.IsNullOrEmpty(registrationData?.ModuleName) || string.IsNullOrEmpty(registrationData.ExePath))
            {
                return false;
            }

            lock (NoahHost.RegisteredModules)
            {
                UnRegisterModule(registrationData.ManufacturerId, registrationData.ManufacturerModuleId);
                NoahHost.RegisteredModules.Add(registrationData);
            }

            return true;
        }

        public bool UnRegisterModule(int manufacturerId, int manufacturerModuleId)
        {
            lock (NoahHost.RegisteredModules)
            {
                return NoahHost.RegisteredModules.RemoveAll(m => m.ManufacturerId == manufacturerId && m.ManufacturerModuleId == manufacturerModuleId) > 0;
            }
        }

        public void Dispose()
        {
        }
    }
}
