/*
 * Sets up the Sessions module for its base application class. The constructor installs the
 * settings manager and then the database services, each holding a predicate over the start
 * arguments. The registration services come from a property initializer. The main window gets the
 * module database, which the app keeps so it can disconnect it on exit. The NOAH and ADI services
 * each take a module list that maps module IDs to measurement categories, and the ADI list is
 * shared by its proxy and its registration service.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.Database.Adapter.NoahAdapter;
using DRATELIO.Database.Adapter.NoahAdapter.Class;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib;
using DRATELIO.Integration;
using DRATELIO.ObviNor.Class;
using DRATELIO.Settings.AllUsers;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.CurrentUser;
using DRATELIO.Settings.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Sessions
{
    /// <summary>
    /// The Sessions program. The database host that starts it is told by the arguments: none for the
    /// hearing-care host, "-echo" for the ADI host (the argument of its registration file) and
    /// "-volatile" for an in-memory patient filled from the GDT/XML integration file. The arguments
    /// "regNoah", "unregNoah", "regAdi" and "unregAdi" register or unregister the module and exit.
    /// </summary>
    public partial class App : ModuleApplication
    {
        private const string m_adiApplicationGuid = "C5980B99-45CC-4857-982F-9F643FBCD8AB";
        private const string m_adiStartArg = "-echo";
        private const string m_volatileStartArg = "-volatile";
        private const string m_registerArgNoah = "regNoah";
        private const string m_unregisterArgNoah = "unregNoah";
        private const string m_registerArgAdi = "regAdi";
        private const string m_unregisterArgAdi = "unregAdi";

        private IModuleDatabase m_database;

        public App()
        {
            // Must come first: the next line and the integration decorator below read their
            // settings through SettingsManager.Get, which needs the injected manager.
            SettingsManager.InjectInstance(new DualSettingsManager<UserSettings, ModuleSettings>(MessageLogger.Instance));
            // Passes true only when the configured integration type is Gdt, and false for any
            // other type.
            SettingsManager.Get<ReportSettings>().UpdateDefaultPatientInfoItems(IntegrationTypeEnum.Gdt == SettingsManager.Get<IntegrationSettings>().IntegrationType);

            CrashReporter.Init("00000000-0000-0000-0000-000000000000");

            // Each service's predicate tests the start arguments: the NOAH service matches only an
            // empty list, while the ADI and volatile services match a list containing their start
            // argument. The volatile service is wrapped by the integration decorator, which also
            // gets the integration settings and the logger.
            DatabaseServices = new List<IDatabaseService<IEnumerable<string>>>
            {
                new NOAH4ProxyService<IEnumerable<string>>(NoahId.SessionsId, NoahModules, args => !args.Any()),
                new AdiProxyService<IEnumerable<string>>(m_adiApplicationGuid, AdiModules, args => args.Contains(m_adiStartArg)),
                new IntegrationDecorator<IEnumerable<string>>(
                    new VolatileDatabaseService<IEnumerable<string>>(args => args.Contains(m_volatileStartArg)),
                    SettingsManager.Get<IntegrationSettings>(),
                    MessageLogger.Instance)
            };
        }

        protected override IEnumerable<IDatabaseService<IEnumerable<string>>> DatabaseServices { get; }

        /// <summary>
        /// This auto-property initializer is built before the constructor body runs, and it uses
        /// only constants and the static ADI list, not the injected settings.
        /// </summary>
        public override IEnumerable<IModuleRegistrationService> ModuleRegistrationServices { get; } = new List<IModuleRegistrationService>
        {
            new NOAH4RegistrationService(NoahId.SessionsId, m_registerArgNoah, m_unregisterArgNoah),
            new AdiRegistrationService(m_adiApplicationGuid, AdiModules, m_registerArgAdi, m_unregisterArgAdi)
        };

        /// <summary>
        /// An iterator, so each enumeration yields the same three module-to-category pairs anew.
        /// </summary>
        private static IEnumerable<KeyValuePair<Guid, MeasurementCategory>> NoahModules
        {
            get
            {
                yield return new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Audio.ToGuid(), MeasurementCategory.Audiometry);
                yield return new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Tymp.ToGuid(), MeasurementCategory.Impedance);
                yield return new KeyValuePair<Guid, MeasurementCategory>(ModuleId.OAE.ToGuid(), MeasurementCategory.Oae);
            }
        }

        /// <summary>
        /// The same list goes to the ADI proxy and registration services, so both see the same
        /// three modules and categories.
        /// </summary>
        private static IEnumerable<KeyValuePair<Guid, MeasurementCategory>> AdiModules
        {
            get
            {
                yield return new KeyValuePair<Guid, MeasurementCategory>(new Guid("60518E9E-A823-4AB5-91AC-11879AFC140B"), MeasurementCategory.Impedance);
                yield return new KeyValuePair<Guid, MeasurementCategory>(new Guid("AA2B7A1F-06E1-4CBB-B547-708A920AF16D"), MeasurementCategory.Audiometry);
                yield return new KeyValuePair<Guid, MeasurementCategory>(new Guid("0E72DEFC-986F-46AD-85F3-F6DF2736477F"), MeasurementCategory.DRATELIO);
            }
        }

        protected override bool CreateAndShowMainWindow(IModuleDatabase database)
        {
            // Kept only for the disconnect in OnExit.
            m_database = database;

            MainWindow mainWindow = new MainWindow(database);
            mainWindow.Show();
            // Always reports success once the window is shown.
            return true;
        }

        protected override void OnExit(System.Windows.ExitEventArgs e)
        {
            // m_database stays null if CreateAndShowMainWindow never ran, so the null-conditional
            // call skips the disconnect; the disconnect runs before the base exit handling.
            m_database?.Disconnect();
            base.OnExit(e);
        }
    }
}
