/*
 * Holds one static ISettingsManager behind the static Get and Save calls. The first Get or Save
 * creates a default DualSettingsManager over UserSettings and ModuleSettings unless InjectInstance
 * has already set one.
 */
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings.AllUsers;
using DRATELIO.Settings.CurrentUser;

namespace DRATELIO.ViewModelsLib.Class
{
    public class SettingsManager
    {
        private static ISettingsManager m_instance;

        private static ISettingsManager Instance
        {
            // The default is created only while m_instance is still null, so later calls reuse the
            // same instance.
            get { return m_instance ?? (m_instance = CreateDefaultInstance()); }
        }

        // Not inlined, so that an injected instance works where the WPF types of UserSettings cannot load.
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ISettingsManager CreateDefaultInstance()
        {
            return new DualSettingsManager<UserSettings, ModuleSettings>(MessageLogger.Instance, false);
        }

        public static void InjectInstance(ISettingsManager settingsManager)
        {
            // Any existing instance, including a lazily created default, makes this throw, so
            // injection works only before the first Get or Save.
            if (m_instance != null)
            {
                throw new System.InvalidOperationException("Settings manager instance is immutable");
            }
            m_instance = settingsManager;
        }

        public static void Save<T>()
            where T : class, new()
        {
            Instance.Save<T>();
        }

        public static T Get<T>()
            where T : class, new()
        {
            return Instance.Get<T>();
        }
    }
}
