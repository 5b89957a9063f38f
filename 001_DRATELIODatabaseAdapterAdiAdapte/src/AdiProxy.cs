/*
 * Presents a database object built by a factory through the module-database, database and
 * property-collection interfaces. The constructor parses the application GUID and creates that
 * inner database once. It is held in the read-only Database property, and almost every event,
 * property and method below forwards to it. Fixed flags describe a writable, persistent store with
 * no patient selector of its own. GetModuleGuid maps a set of measurement categories to the GUID
 * of the supported module that handles them, using the list given at construction.
 */
namespace DRATELIO.Database.Adapter.AdiAdapter
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using System.ServiceProcess;
    using DataManagement.Enums;
    using DataManagement.Interface;
    using SELDAVEX.Common.DatabaseInterface;
    using IDatabase = SELDAVEX.Common.DatabaseInterface.IDatabase;
    using IPatient = SELDAVEX.Common.DatabaseInterface.IPatient;

    public class AdiProxy : IModuleDatabase, IDatabase, IPropertyCollection
    {
        /// <summary>
        /// The supportedModules reference is stored as given, so a lazy sequence is enumerated
        /// again on every GetModuleGuid call.
        /// </summary>
        public AdiProxy(string applicationGuid, IEnumerable<KeyValuePair<Guid, MeasurementCategory>> supportedModules)
        {
            this.SupportedModules = supportedModules;
            // The TryParse result is ignored, so a null or malformed string leaves appGuid as
            // Guid.Empty and the factory receives Guid.Empty instead of this constructor throwing.
            Guid.TryParse(applicationGuid, out var appGuid);
            this.ApplicationGuid = appGuid;
            // Any exception from the factory propagates out of the constructor;
            // AdiProxyService.CreateDatabase catches it, logs it and returns null.
            this.Database = OtoAccess.Echo.Database.DatabaseFactory.Create(this.ApplicationGuid, () => true);
        }

        /// <summary>
        /// Each of these custom events attaches the handler directly to the inner database, so that
        /// object invokes it, and removal must pass the same delegate instance.
        /// </summary>
        public event Action<int, int> PatientChanged
        {
            add => this.Database.PatientChanged += value;
            remove => this.Database.PatientChanged -= value;
        }

        public event Action<int> ExaminerChanged
        {
            add => this.Database.ExaminerChanged += value;
            remove => this.Database.ExaminerChanged -= value;
        }

        public event Action<int> SessionChanged
        {
            add => this.Database.SessionChanged += value;
            remove => this.Database.SessionChanged -= value;
        }

        public event Action<bool> LogonStatusChanged
        {
            add => this.Database.LogonStatusChanged += value;
            remove => this.Database.LogonStatusChanged -= value;
        }

        public event Action<ConnectionStatus> ConnectionStatusChanged
        {
            add => this.Database.ConnectionStatusChanged += value;
            remove => this.Database.ConnectionStatusChanged -= value;
        }

        public event Action PrepareSwitchPatient
        {
            add => this.Database.PrepareSwitchPatient += value;
            remove => this.Database.PrepareSwitchPatient -= value;
        }

        public event Action<IGrouping<DateTime, ISession>> SessionCreated;

        public event Action<int> SessionDeleted;

        /// <summary>
        /// Enumerates every installed service on each read and returns true when a service name
        /// exactly and case-sensitively equals either of the two names. It is static so both
        /// AdiProxyService and AdiRegistrationService can check it without creating a proxy.
        /// </summary>
        public static bool IsInstalled
        {
            get
            {
                ServiceController serviceExists = ServiceController.GetServices().FirstOrDefault(s =>
                    s.ServiceName == "OtoAccess ADI Server" || s.ServiceName == "OtoAccess API Server");
                return serviceExists != null;
            }
        }

        /// <summary>
        /// This is the single forwarding target for the members below, fixed for the proxy's
        /// lifetime.
        /// </summary>
        internal IDatabase Database { get; }

        /// <summary>
        /// The property-collection members cast the inner database, so an object that does not
        /// implement IPropertyCollection fails here with an InvalidCastException.
        /// </summary>
        public IEnumerable<string> PropertyNames => ((IPropertyCollection)this.Database).PropertyNames;

        public object this[string propertyName]
        {
            get => ((IPropertyCollection)this.Database)[propertyName];
            set => ((IPropertyCollection)this.Database)[propertyName] = value;
        }

        public DatabaseType DatabaseType => this.Database.DatabaseType;

        public bool IsConnected => this.Database.IsConnected;

        public ConnectionError ConnectionError => this.Database.ConnectionError;

        /// <summary>
        /// Write-only: the value goes straight to the inner database and cannot be read back
        /// through the proxy.
        /// </summary>
        public bool HasData { set => this.Database.HasData = value; }

        public bool AllowSwitchPatient
        {
            get => this.Database.AllowSwitchPatient;
            set => this.Database.AllowSwitchPatient = value;
        }

        public bool AllowSwitchPatientServiceSide => this.Database.AllowSwitchPatientServiceSide;

        public bool LockEvents
        {
            get => this.Database.LockEvents;
            set => this.Database.LockEvents = value;
        }

        public IPatient SelectedPatient
        {
            get => this.Database.SelectedPatient;
            set => this.Database.SelectedPatient = value;
        }

        public IClinic SelectedClinic => this.Database.SelectedClinic;

        public ISession SelectedSession => this.Database.SelectedSession;

        public IExaminer SelectedExaminer => this.Database.SelectedExaminer;

        public Guid ApplicationGuid { get; }

        public IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules { get; }

        /// <summary>
        /// These four capability flags are constants and do not consult the inner database.
        /// </summary>
        public bool IsReadOnly => false;

        public bool IsPersistent => true;

        public bool HasPatientSelector => false;

        public bool DisconnectsOnPatientChange => false;

        public IExtraData<string> ExtraData { get; set; }

        public bool PropertyExists(string propertyName)
        {
            return ((IPropertyCollection)this.Database).PropertyExists(propertyName);
        }

        public Type GetPropertyType(string propertyName)
        {
            return ((IPropertyCollection)this.Database).GetPropertyType(propertyName);
        }

        /// <summary>
        /// All three Find overloads pass their arguments unchanged, including the out count, which
        /// the inner database sets.
        /// </summary>
        public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count, Expression<Func<T, object>> sortProperty, bool ascending = true, bool searchOnSortProperty = false)
        {
            return this.Database.Find(searchCriteria, skip, take, out count, sortProperty, ascending, searchOnSortProperty);
        }

        public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count)
        {
            return this.Database.Find<T>(searchCriteria, skip, take, out count);
        }

        public IEnumerable<T> Find<T>(string searchCriteria)
        {
            return this.Database.Find<T>(searchCriteria);
        }

        public T GetInterface<T>() where T : class
        {
            return this.Database.GetInterface<T>();
        }

        public T GetInstance<T>() where T : class
        {
            return this.Database.GetInstance<T>();
        }

        public bool ShowPatientSelector()
        {
            return this.Database.ShowPatientSelector();
        }

        public void Disconnect()
        {
            this.Database.Disconnect();
        }

        /// <summary>
        /// An empty input returns Guid.Empty, and a null input throws from Any. For example,
        /// {Impedance} selects the Impedance module, {DPOAE, TOAE} selects the OAE module, and
        /// {Audio, Impedance} falls through to Multiple. When no entry has the requested category,
        /// SingleOrDefault yields a default pair whose Key is Guid.Empty. When two entries share
        /// it, SingleOrDefault throws InvalidOperationException.
        /// </summary>
        public Guid GetModuleGuid(IEnumerable<MeasurementCategory> measurementCategories)
        {
            if (!measurementCategories.Any())
            {
                return Guid.Empty;
            }

            if (measurementCategories.All(c => MeasurementCategory.Impedance == c))
            {
                // The null-conditional makes the expression a nullable Guid, so a null
                // SupportedModules gives null, which ?? turns into Guid.Empty.
                return this.SupportedModules?.SingleOrDefault(s => s.Value == MeasurementCategory.Impedance).Key ?? Guid.Empty;
            }

            if (measurementCategories.All(c => MeasurementCategory.Audio == c))
            {
                return this.SupportedModules?.SingleOrDefault(s => s.Value == MeasurementCategory.Audio).Key ?? Guid.Empty;
            }

            if (measurementCategories.All(c => MeasurementCategory.DPOAE == c || MeasurementCategory.TOAE == c))
            {
                return this.SupportedModules?.SingleOrDefault(s => s.Value == MeasurementCategory.OAE).Key ?? Guid.Empty;
            }

            return this.SupportedModules?.SingleOrDefault(s => s.Value == MeasurementCategory.Multiple).Key ?? Guid.Empty;
        }

        public void ClearCache()
        {
        }
    }
}
