/*
 * Connects the application to a Noah 4 host as a module database. NOAH4ProxyService checks a
 * creation predicate, registers the module with Noah and builds a NOAH4Proxy. It returns null when
 * the predicate rejects the argument, the connection is not made or anything throws. The proxy
 * stores a configuration of supported modules in DependencySingleton, creates the module server,
 * client and user, and forwards Noah's patient-change and disconnect events to its base class's
 * helper delegates. It also picks the module GUID for a set of measurement categories and hands
 * out a lazily built IMC server wrapper.
 */
using Seldavex.Imc.ServerWrapper;
using SELDAVEX.Common.DatabaseInterface;
using Himsa.Noah.IMC;
using Himsa.Noah.Modules;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.NoahAdapter.Class;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.SessionGenerators;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Wpf;
using DRATELIO.TranslationLib;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Database.Adapter.NoahAdapter
{
    using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;

    /// <summary>
    /// Holds one process-wide configuration; reading it before anything has set it throws, and each
    /// new NOAH4Proxy overwrites it.
    /// </summary>
    public static class DependencySingleton
    {
        private static IConfiguration m_dependency;

        public static IConfiguration Instance
        {
            get
            {
                if (m_dependency == null)
                {
                    throw new Exception("Inititalize instance!");
                }
                return m_dependency;
            }
            set
            {
                m_dependency = value;
            }
        }
    }

    internal class NOAH4Proxy : NOAHInterface, IModuleDatabase
    {
        #region Ctor

        public NOAH4Proxy(IModuleServerControl moduleServerControl, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules)
        {
            SupportedModules = supportedModules;

            // The configuration is set before the module server is created; a null
            // supportedModules yields a configuration whose SupportedModules is null.
            DependencySingleton.Instance = new CompanyConfiguration { SupportedModules = supportedModules?.Select(s => s.Key.ToModuleIdEnum()).ToArray() };
            NoahXModuleServerInterface = ModuleServerFactory.Create(moduleServerControl, NoahId.SessionsId);

            // The client is built from the startup action and rebuilt in OnPatientChanged whenever
            // Noah switches patients.
            CurrentClient = new NOAH4Client(NoahXModuleServerInterface, NoahXModuleServerInterface.CurrentStartupAction);
            CurrentUser = new NOAHUser(NoahXModuleServerInterface);

            // Noah's event names are kept as declared; these four subscriptions route its patient
            // and disconnect requests into the handlers below.
            NoahXModuleServerInterface.AcceptToChangePatient += OnAcceptToChangePatient;
            NoahXModuleServerInterface.AcceptToDosconnect += OnAcceptToDisconnect;
            NoahXModuleServerInterface.PrepareDisconnection += OnPrepareDisconnection;
            NoahXModuleServerInterface.PatientChanged += OnPatientChanged;
        }

        #endregion Ctor

        #region Events

        public event Action<IGrouping<DateTime, ISession>> SessionCreated;

        public event Action<int> SessionDeleted;

        #endregion Events

        #region Properties

        /// <summary>
        /// Checks, if the NOAH service exists. This means, if NOAH is installed
        /// </summary>
        public static bool IsInstalled
        {
            // Checks the 64-bit local-machine registry for the Noah 4 install directory value;
            // being installed says nothing about whether a connection can be made.
            get { return WindowsRegistry.HasLocaleMachineSoftwareWow64ValueAt(@"SOFTWARE\HIMSA\NOAH\Version 4", "NoahInstallDir"); }
        }

        /// <summary>
        /// Gets the flag, which indicates whether NOAH is connected.
        /// </summary>
        public override bool IsConnected
        {
            get { return NoahXModuleServerInterface.Connected; }
        }

        /// <summary>
        /// Gets the flag, which indicates whether the service allows to switch the current patient.
        /// </summary>
        public override bool AllowSwitchPatientServiceSide
        {
            // A null answer from Noah counts as not allowed, because only an exact true passes the
            // comparison.
            get { return ModuleAPI.GetNoahProperties().ModulesCanSetPatient == true; }
        }

        /// <summary>
        /// Not in use
        /// </summary>
        public Guid ApplicationGuid
        {
            get { return Guid.Empty; }
        }

        public IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; }

        public bool IsReadOnly { get; } = false;

        public bool IsPersistent => true;

        public bool HasPatientSelector => true;

        public bool DisconnectsOnPatientChange => true;

        public IExtraData<string> ExtraData { get; set; }

        #endregion Properties

        #region Methods

        public override bool ShowPatientSelector()
        {
            if (!AllowSwitchPatientServiceSide)
            {
                return false;
            }

            return NoahXModuleServerInterface.ShowPatientBrowser();
        }

        /// <summary>
        /// The wrapper is built once, and only when Noah launched the module with an IIMCClient,
        /// then cached; until then a request returns the null field cast to T. Other interface
        /// types go to the base class.
        /// </summary>
        public override T GetInterface<T>()
        {
            if (typeof(T) == typeof(IImcServerWrapper))
            {
                if (m_imcRemServer == null && NoahXModuleServerInterface.LaunchInfo.IMCClient is IIMCClient)
                {
                    m_imcRemServer = new ImcServerWrapper();
                    m_imcRemServer.InitNoahImcServerSide((IIMCClient)NoahXModuleServerInterface.LaunchInfo.IMCClient);
                }
                return (T)(object)m_imcRemServer;
            }
            return base.GetInterface<T>();
        }

        #endregion Methods

        #region Implementation

        #region Fields

        private ImcServerWrapper m_imcRemServer;

        /// <summary>
        /// Set while OnPatientChanged runs, so a change request arriving in that window is refused.
        /// </summary>
        private bool m_internalPatientChangeBlock;

        #endregion Fields

        #region Methods

        /// <summary>
        /// Returns false during an internal patient change. Otherwise every
        /// PrepareSwitchPatientHelper subscriber runs one by one before AllowSwitchPatient is read,
        /// so the answer sent to Noah reflects whatever those handlers set.
        /// </summary>
        private bool OnAcceptToChangePatient()
        {
            if (m_internalPatientChangeBlock)
            {
                return false;
            }

            if (PrepareSwitchPatientHelper == null)
            {
                return AllowSwitchPatient;
            }

            var ds = PrepareSwitchPatientHelper.GetInvocationList();
            foreach (var d in ds)
            {
                ((System.Action)d)();
            }
            return AllowSwitchPatient;
        }

        private bool OnAcceptToDisconnect()
        {
            // Disconnecting follows exactly the same approval rule as switching patients.
            return OnAcceptToChangePatient();
        }

        private void OnPatientChanged()
        {
            m_internalPatientChangeBlock = true;
            CurrentClient = new NOAH4Client(NoahXModuleServerInterface, NoahXModuleServerInterface.CurrentStartupAction);
            PatientChangedHelper?.Invoke(-1, -1);
            m_internalPatientChangeBlock = false;
        }

        private void OnPrepareDisconnection()
        {
            // Raised on Noah's prepare step, so listeners hear of the disconnect before it
            // happens.
            ConnectionStatusChangedHelper?.Invoke(ConnectionStatus.BeforeDisconnect);
        }

        /// <summary>
        /// Empty input gives Guid.Empty. When every category is the same one of the four handled
        /// kinds, the single supported module registered for it is returned, or Guid.Empty if there
        /// is none; SingleOrDefault throws if two modules share that category. Mixed input falls
        /// back to the first supported module, so [Audiometry, Impedance] returns the first entry's
        /// key.
        /// </summary>
        public Guid GetModuleGuid(IEnumerable<MeasurementCategory> measurementCategories)
        {
            if (!measurementCategories.Any())
            {
                return Guid.Empty;
            }

            if (measurementCategories.All(c => c == MeasurementCategory.Audiometry))
            {
                return SupportedModules?.SingleOrDefault(s => MeasurementCategory.Audiometry == s.Value).Key ?? Guid.Empty;
            }

            if (measurementCategories.All(c => c == MeasurementCategory.Impedance))
            {
                return SupportedModules?.SingleOrDefault(s => MeasurementCategory.Impedance == s.Value).Key ?? Guid.Empty;
            }

            if (measurementCategories.All(c => c == MeasurementCategory.Oae))
            {
                return SupportedModules?.SingleOrDefault(s => MeasurementCategory.Oae == s.Value).Key ?? Guid.Empty;
            }

            if (measurementCategories.All(c => c == MeasurementCategory.Rfp))
            {
                return SupportedModules?.SingleOrDefault(s => MeasurementCategory.Rfp == s.Value).Key ?? Guid.Empty;
            }

            return SupportedModules?.FirstOrDefault().Key ?? Guid.Empty;
        }

        public void ClearCache()
        {
           
        }

        #endregion Methods

        #endregion Implementation
    }

    public class NOAH4ProxyService<T> : IDatabaseService<T>
    {
        #region Ctor

        public NOAH4ProxyService(int noahId, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules, Predicate<T> createCriterion)
        {
            NoahId = noahId;
            CreateCriterion = createCriterion;
            SupportedModules = supportedModules;
        }

        #endregion Ctor

        #region Properties

        /// <summary>
        /// Only the installation is checked here; the connection is tested in CreateDatabase.
        /// </summary>
        public bool IsAvailable => NOAH4Proxy.IsInstalled;

        public Predicate<T> CreateCriterion { get; }

        public IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; }

        protected int NoahId { get; }

        #endregion Properties

        #region Methods

        private void RegisterModule(int noahId) => NoahRegistration.RegisterModule(noahId, ApplicationInfo.FriendlyName, ApplicationInfo.BuildVersion);


        /// <summary>
        /// Runs the synchronous CreateDatabase on a thread-pool task.
        /// </summary>
        public System.Threading.Tasks.Task<IModuleDatabase> CreateDatabaseAsync(T arg) => System.Threading.Tasks.Task.Run(() => CreateDatabase(arg));

        public IModuleDatabase CreateDatabase(T arg)
        {
            // Returns null without contacting Noah when a criterion exists and rejects arg; a
            // missing criterion lets every arg through.
            if (CreateCriterion != null && !CreateCriterion(arg))
            {
                return null;
            }

            try
            {
                RegisterModule(NoahId);
                // The proxy is built with no module server control. A proxy that fails to connect
                // is turned into an exception, so the catch below logs it and returns null like
                // any other failure.
                var noah4Proxy = new NOAH4Proxy(null, SupportedModules);
                if (!noah4Proxy.IsConnected) throw new DatabaseConnectionException();
                return noah4Proxy;
            }
            catch (Exception ex)
            {
                MessageLogger.Log(DRATELIO.Common.Logging.Enums.LogLevel.Error, GetType(), "Cannot connect to Noah database!", ex);
                return null;
            }
        }
        #endregion Methods
    }
}
