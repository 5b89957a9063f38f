/*
 * Starts the converter and manages its registration with the shared clinical database. The
 * constructor installs the settings manager first, because every later settings lookup goes
 * through it. On startup `CreateDatabase` registers the module unless it is already registered,
 * and remembers which case applied. `CreateAndShowMainWindow` then handles an instance that is
 * already running and opens the window on the chosen database. On exit the database is
 * disconnected, and the module is unregistered only if this run registered it, so a registration
 * that existed before launch is left alone.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.Logging.Interface;
using DRATELIO.Database.Adapter.OtoAccessAdapter;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ObviNor.Windows;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DBConverter.Enums;
using DBConverter.Properties;
using DBConverter.Settings;
using SELDAVEX.Common.DatabaseInterface;
using ModuleApplication = DRATELIO.GeneralViewLib.ModuleApplication;

namespace DBConverter
{
    public partial class App : ModuleApplication
    {
        /// <summary>
        /// Set to true only when the module was already registered at startup. `OnExit` reads it to
        /// decide whether to unregister.
        /// </summary>
        private bool m_databaseWasRegistered;
        /// <summary>
        /// Holds the database handed to the main window, so `OnExit` can disconnect it. Stays null
        /// if no window was ever shown.
        /// </summary>
        private IModuleDatabase m_selectedDatabase;

        /// <summary>
        /// These argument strings are passed both to the registration service below and to
        /// `RegisterModule` in `CreateDatabase`.
        /// </summary>
        private const string m_registerArgOtoAccess = "regAtlas";
        private const string m_unregisterArgOtoAccess = "unregAtlas";

        /// <summary>
        /// The only database service. Its creation predicate returns true for every argument list.
        /// </summary>
        protected override IEnumerable<IDatabaseService<IEnumerable<string>>> DatabaseServices { get; } = new List<IDatabaseService<IEnumerable<string>>>()
        {
            CreateOtoAccessService(o => true)
        };

        /// <summary>
        /// Uses the same id string as `CreateOtoAccessService` and the keys of
        /// `OtoAccessMeasurementModules`. These must stay in step with the proxy service.
        /// </summary>
        public override IEnumerable<IModuleRegistrationService> ModuleRegistrationServices { get; } = new List<IModuleRegistrationService>()
        {
            new OtoAccessRegistrationService(
                "E4B215E8-310D-4495-A751-71B36D3390BC",
                OtoAccessMeasurementModules.Select(m => m.Key.ToString()),
                m_registerArgOtoAccess,
                m_unregisterArgOtoAccess)
        };

        public App()
        {
            // Must run before any `SettingsManager.Get` call, including the calls just below.
            SettingsManager.InjectInstance(
                new MergedSettingsManager<ConverterSettings, DRATELIO.Settings.AllUsers.ModuleSettings>
                    (
                        ApplicationInfo.PathFriendlyName,
                        "Sessions",
                        MessageLogger.Instance
                    )
                );
            SettingsManager.Get<ReportSettings>().UpdateDefaultPatientInfoItems(false);

            //Ensure that GeneralSettings are loaded.
            if (SettingsManager.Get<ConverterSettings>().GeneralSettings == null)
            {
                // When the converter settings hold no general settings, they take the shared
                // `GeneralSettings` instance instead.
                SettingsManager.Get<ConverterSettings>().GeneralSettings = SettingsManager.Get<GeneralSettings>();
            }
        }

        /// <summary>
        /// An iterator, so each enumeration yields new pairs. Each pair maps a measurement module
        /// id to the category used when sorting statistics.
        /// </summary>
        internal static IEnumerable<KeyValuePair<Guid, MeasurementCategory>> OtoAccessMeasurementModules
        {
            get
            {
                yield return new KeyValuePair<Guid, MeasurementCategory>(new Guid("60518E9E-A823-4AB5-91AC-11879AFC140B"),
                    MeasurementCategory.Impedance);
                yield return new KeyValuePair<Guid, MeasurementCategory>(new Guid("AA2B7A1F-06E1-4CBB-B547-708A920AF16D"),
                    MeasurementCategory.Audiometry);
                yield return new KeyValuePair<Guid, MeasurementCategory>(new Guid("0E72DEFC-986F-46AD-85F3-F6DF2736477F"),
                    MeasurementCategory.DRATELIO);
            }
        }

        /// <summary>
        /// Evaluates to false when no service of that database type exists or the service found is
        /// not the expected class.
        /// </summary>
        public bool IsOtoAccessRegistered => 
            (ModuleRegistrationServices
                .FirstOrDefault(module => module.Type == DatabaseType.Atlas)
                as OtoAccessRegistrationService)?.IsModuleRegistered() ?? false;

        /// <summary>
        /// Static so the property initializer of `DatabaseServices` can call it before any instance
        /// exists.
        /// </summary>
        internal static OtoAccessProxyService<IEnumerable<string>> CreateOtoAccessService
            (Predicate<IEnumerable<string>> createCriterion)
        {
            return new OtoAccessProxyService<IEnumerable<string>>(
                "E4B215E8-310D-4495-A751-71B36D3390BC", 
                OtoAccessMeasurementModules,
                createCriterion);
        }

        protected override IModuleDatabase CreateDatabase(IEnumerable<string> startupArgs)
        {
            // Registration is settled before the base class creates the database.
            if (IsOtoAccessRegistered)
            {
                m_databaseWasRegistered = true;
            }
            else
            {
                // The flag stays false in this branch, so this run's registration is removed again
                // in `OnExit`.
                RegisterModule(new [] { m_registerArgOtoAccess });
            }

            IModuleDatabase database = base.CreateDatabase(startupArgs);
            // A null database is logged under code DB01 but still returned unchanged.
            if (database == null)
            {
                MessageLogger.Log(
                    LogLevel.Error,
                    this,
                    DBConverter.Properties.Resources.ResourceManager.GetString(Enums.ErrorCodeEnum.DB01.ToString()));
            }

            return database;
        }

        protected override bool CreateAndShowMainWindow(IModuleDatabase database)
        {
            // The warning text gets the process name in place of "%p%".
            if (IsModuleStillRunning)
            {
                System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(
                    LanguageReader.Instance.GetString(StringIDEnum.ProcessExistsMsg, false).Replace(
                        "%p%", ProcessName), ApplicationInfo.FriendlyName, System.Windows.Forms.MessageBoxButtons.OK,
                    System.Windows.Forms.MessageBoxIcon.Warning);

                if (System.Windows.Forms.DialogResult.OK == dialogResult)
                {
                    // If the other instance responds, its window is brought forward and this
                    // process ends, returning false. Otherwise the other instance is killed and
                    // startup continues here.
                    if (IsModuleResponding)
                    {
                        BringModuleProcessWindowToFront();
                        KillCurrentModuleProcess();
                        return false;
                    }

                    KillExistingModuleProcess();
                }
            }

            // Stored before the window exists, so `OnExit` can reach the database.
            m_selectedDatabase = database;

            MainWindow mainWindow = new MainWindow(database);
            mainWindow.Show();
            return true;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            m_selectedDatabase?.Disconnect();

            // Unregisters only what this run registered.
            if (!m_databaseWasRegistered)
            {
                ModuleRegistrationServices?.ForEach(service => service.UnregisterModule(MessageLogger.Instance));
            }

            base.OnExit(e);
        }
    }
}
