// Stand-in for the hearing-care host program behind its module SDK (Himsa.Noah.Modules). The real
// host is a separate program with its own patient database; this one keeps its state in memory:
// the registered modules, the current patient with its sessions and actions, the current user and
// the host settings that modules read. A test or an example sets the patient and the user here.
using System.Collections.Generic;

namespace Himsa.Noah.Modules
{
    public static class NoahHost
    {
        private static int m_lastId;

        public static List<RegistrationData> RegisteredModules { get; } = new List<RegistrationData>();

        public static Patient CurrentPatient { get; set; }

        public static User CurrentUser { get; set; }

        /// <summary>The action the host started the module with, or null when it was started without one.</summary>
        public static Action LaunchAction { get; set; }

        public static bool? ModulesCanSetPatient { get; set; }

        public static int? MaxBigBlobSize { get; set; }

        public static int? MaxSmallBlobSize { get; set; }

        internal static int NextId() => ++m_lastId;

        internal static bool IsRegistered(int manufacturerId, int manufacturerModuleId)
        {
            lock (RegisteredModules)
            {
                return RegisteredModules.Exists(m => m.ManufacturerId == manufacturerId && m.ManufacturerModuleId == manufacturerModuleId);
            }
        }
    }
}
