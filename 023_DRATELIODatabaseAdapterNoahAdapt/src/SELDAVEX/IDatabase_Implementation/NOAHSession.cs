/*
 * Presents one test session from the host database as an ISession. A stored session is backed by
 * up to two host actions; a session not yet stored has only a name and a date. Reading Name,
 * Description, Facility, Report, Protocol or Tests triggers a one-time Load, which hands both
 * actions to the session factory chosen for the module. Save either asks that factory to create a
 * new record or to update the existing actions. After saving, the owning NOAHClient rebuilds its
 * session list, raises its change event and clears its selected session. Save does nothing while
 * the host has no current client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using DRATELIO.DataManagement.Interface;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    public class NOAHSession :  EternalMarshalByRefObject, ISession
    {
        protected readonly string XmlVersion;

        protected string FirmwareVersion;

        protected DateTime LastModifiedDate;

        /// <summary>
        /// Filled by the factory during Load and by GetInstance&lt;ITest&gt;. Tests returns this
        /// same list instance, so callers see later additions.
        /// </summary>
        private readonly List<ITest> m_tests = new List<ITest>();
        private DateTime m_createDate;
        private string m_description;
        private string m_facility;
        private string m_name = string.Empty;
        private string m_report;
        private readonly int m_majorVersion = 1;
        private readonly int m_minorVersion = 0;
        protected NOAHProtocol NoahProtocol = new NOAHProtocol();
        protected string ModuleVersion;

        protected INoahXAction NoahActionA;

        protected INoahXAction NoahActionB;

        protected INoahXModuleInterface NoahModuleServer;

        protected string Platform;

        /// <summary>
        /// Decides whether Save passes m_createDate or DateTime.Now to the factory.
        /// </summary>
        protected bool UseOwnCreateDate;

        /// <summary>
        /// Shared setup for every constructor: it picks XmlVersion, binds the owner and builds the
        /// examiner from the host's current user. The null-conditional passes null to the examiner
        /// when no module interface is given.
        /// </summary>
        protected NOAHSession(INoahXModuleInterface moduleserver, ModuleId moduleId, NOAHClient owner = null)
        {
            NoahModuleServer = moduleserver;

            Module = moduleId;

            // Examples: Tympanometry yields "2", MADSP700 yields "3", Null yields an empty string,
            // and any id not listed here falls to "1".
            switch (moduleId)
            {
                case global::SELDAVEX.Common.DatabaseInterface.ModuleId.Null:
                    XmlVersion = string.Empty;
                    break;
                case global::SELDAVEX.Common.DatabaseInterface.ModuleId.Session:
                case global::SELDAVEX.Common.DatabaseInterface.ModuleId.SMA7:
                case global::SELDAVEX.Common.DatabaseInterface.ModuleId.Tympanometry:
                    XmlVersion = "2";
                    break;
                case global::SELDAVEX.Common.DatabaseInterface.ModuleId.MADSP700:
                    XmlVersion = "3";
                    break;
                default:
                    XmlVersion = "1";
                    break;
            }

            // Patient has only a getter, so this constructor is the only place it is assigned.
            // That is why Save can always cast it back to NOAHClient.
            Patient = owner;
            
            Examiner = new ExaminerLoadedFromDb(NoahModuleServer?.CurrentUser);
        }

        /// <summary>
        /// Wraps a session already stored in the host. actionA supplies the displayed creation
        /// date, and both actions are handed to the factory when Load runs.
        /// </summary>
        public NOAHSession(INoahXModuleInterface moduleserver, INoahXAction actionA, INoahXAction actionB,
            ModuleId moduleId, NOAHClient owner = null) : this(moduleserver, moduleId, owner)
        {
            NoahActionA = actionA;

            NoahActionB = actionB;

            m_name = string.Empty;

            // Records this adapter assembly's version in the form major.minor.build.revision.
            ModuleVersion = typeof(NOAHSession).Assembly.GetName().Version.ToString();

            if (NoahActionA != null)
            {
                // DisplayDateTime prefers the action's ActionGroup over its CreateDate when the
                // configuration uses groups for that action and the group passes the year check. Going
                // through the CreateDate setter also sets UseOwnCreateDate.
                CreateDate = NoahActionA.DisplayDateTime(moduleId);

                // UpdateDate starts as the action's creation time, not its LastModifiedDate.
                LastModifiedDate = NoahActionA.CreateDate;
            }
            Examiner = new ExaminerLoadedFromDb(NoahModuleServer?.CurrentUser);
        }


        /// <summary>
        /// For a new, unsaved session: with no actions, Load never runs. Because assigning
        /// CreateDate sets UseOwnCreateDate, Save stores this construction-time value rather than
        /// the time of saving.
        /// </summary>
        public NOAHSession(INoahXModuleInterface moduleserver, string sessionName, ModuleId moduleId,
            NOAHClient owner = null) : this(moduleserver, moduleId, owner)
        {
            NoahActionA = null;
            NoahActionB = null;
            m_name = sessionName;
            ModuleVersion = string.Empty;
            CreateDate = DateTime.Now;
            LastModifiedDate = DateTime.Now;
            Examiner = new ExaminerLoadedFromDb(NoahModuleServer?.CurrentUser);
        }

        /// <summary>
        /// Same as the name-only constructor, but the caller's date is stored by Save and also used
        /// afterwards to find the new record's ID.
        /// </summary>
        public NOAHSession(INoahXModuleInterface moduleserver, string sessionName, ModuleId moduleId,
            DateTime createDate, NOAHClient owner = null) : this(moduleserver, moduleId, owner)
        {
            NoahActionA = null;
            NoahActionB = null;
            m_name = sessionName;
            ModuleVersion = string.Empty;
            CreateDate = createDate;
            LastModifiedDate = createDate;
            UseOwnCreateDate = true;
            Examiner = new ExaminerLoadedFromDb(NoahModuleServer?.CurrentUser);
        }


        public byte[] MetaData { get; set; }

        public Guid ApplicationId { get; set; }

        public DateTime CreateDate
        {
            get => m_createDate;
            set
            {
                m_createDate = value;
                // Every assignment sets the flag, including those in the public constructors, so
                // sessions built by them always save with m_createDate.
                UseOwnCreateDate = true;
            }
        }

        public string Description
        {
            get
            {
                // Description, Facility, Name, Report, Protocol and Tests all trigger the lazy
                // Load when read; their setters only store and never load.
                Load();
                return m_description;
            }
            set => m_description = value;
        }

        public IExaminer Examiner
        {
            get; private set;
        }

        public string Facility
        {
            get
            {
                Load();

                return m_facility;
            }
            set => m_facility = value;
        }

        public string Image { get; set; }

        /// <summary>
        /// Fixed at m_majorVersion. The empty setter discards assignments, as MinorVersion's does,
        /// so every session reports 1.0.
        /// </summary>
        public int MajorVersion
        {
            get => m_majorVersion;
            set { }
        }

        public int MinorVersion
        {
            get => m_minorVersion;
            set { }
        }

        protected bool Loaded { get; set; }

        protected ModuleId Module { get; set; }

        /// <summary>
        /// Exposes the module enum as a Guid. Setting it converts back, which changes both the
        /// factory SessionFactory returns and whether Load treats the module as supported.
        /// </summary>
        public Guid ModuleId
        {
            get => Module.ToGuid();
            set => Module = value.ToModuleIdEnum();
        }

        public string Name
        {
            get
            {
                Load();
                return m_name;
            }
            set => m_name = value;
        }

        public IPatient Patient
        {
            get;
        }

        public object this[string propertyName]
        {
            get => string.Empty;
            set
            {
            }
        }

        /// <summary>
        /// The returned NOAHProtocol is the one created with the session; assigning a protocol
        /// throws NotSupportedException.
        /// </summary>
        public IProtocol Protocol
        {
            get
            {
                Load();

                return NoahProtocol;
            }
            set => throw new NotSupportedException();
        }

        public string Report
        {
            get
            {
                Load();
                return m_report;
            }
            set => m_report = value;
        }

        public string ReportPath
        {
            get;
            set;
        }

        public string ScreenerName { get; set; }

        public IEnumerable<ITest> Tests
        {
            get
            {
                Load();

                return m_tests;
            }
        }

        public int Id
        {
            get; set;
        }

        public DateTime UpdateDate
        {
            get => LastModifiedDate;
            set => LastModifiedDate = value;
        }

        /// <summary>
        /// Evaluated on every access from the current module and module interface. Load and Save
        /// use null-conditional calls, so a null factory just skips the call.
        /// </summary>
        public Noah_Interfaces.ISessionsGenerator SessionFactory =>
                DependencySingleton.Instance.GetSessionsFactory(Module, NoahModuleServer);

        public IEnumerable<string> PropertyNames
        {
            get;
        }

        public void Delete()
        {
            //Noah module does not allow to delete sessions
        }

        /// <summary>
        /// Only ITest is supported: it creates a NOAHTest with an empty name and appends it to the
        /// list Tests returns, so the test travels with the session. Any other T yields null.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) == typeof(ITest))
            {
                ITest test = new NOAHTest("");
                m_tests.Add(test);
                return test as T;
            }
            return default(T);
        }

        public Type GetPropertyType(string propertyName) => null;

        /// <summary>
        /// FirstOrDefault returns the enum's zero value when the module is absent. The != 0 test is
        /// therefore false both for an unlisted module and for any module whose numeric value is
        /// zero.
        /// </summary>
        private bool IsModuleSupported(ModuleId module) => DependencySingleton.Instance.SupportedModules.FirstOrDefault(x => x == module) != 0;

        /// <summary>
        /// Runs at most once, and only for a supported module backed by a stored action. Sessions
        /// built from a name have no action and never load.
        /// </summary>
        internal virtual void Load()
        {
            if (!IsModuleSupported(Module) ||
                 Loaded)
            {
                return;
            }

            if (NoahActionA == null)
            {
                return;
            }

            // Set before the factory call, so any getter the factory reads on this session returns
            // at once instead of re-entering Load.
            Loaded = true;

            SessionFactory?.Load(NoahActionA, NoahActionB, this);
        }

        public bool PropertyExists(string propertyName) => false;

        /// <summary>
        /// With no stored actions this creates a new record; otherwise it updates the existing
        /// actions. The owner is refreshed in both cases.
        /// </summary>
        internal virtual void Save()
        {

            // While there is no current client, nothing is written and the owner is not notified.
            if (NoahModuleServer.CurrentClient == null)
            {
                return;
            }

            if (NoahActionA == null &&
                NoahActionB == null)
            {    
                SessionFactory?.Save(this, UseOwnCreateDate ? m_createDate : DateTime.Now);

                // select last actionID
                var last = NoahModuleServer?.CurrentSession
                    ?.Actions?.Where(a => a.ActionGroup == CreateDate).OrderBy(a => a.ID);

                // Actions are sorted by ascending ID, so the last match is the highest ID.
                // Example: if the host's current session holds actions 7 and 12 whose ActionGroup
                // equals CreateDate, Id becomes 12. With no match or no current session, Id
                // becomes 0.
                var id = last?.LastOrDefault(a => CreateDate == a.ActionGroup)?.ID;
                Id = id ?? 0;
            }
            else
            {
                // Makes sure the stored content has been read into this session before Update
                // receives it. Load returns at once if it has already run.
                if (!Loaded) Load();

                SessionFactory?.Update(NoahActionA, NoahActionB, this);
            }

            // A session created without an owner stops here, so no session list is refreshed.
            if (Patient == null)
            {
                return;
            }

            ((NOAHClient)Patient).ReinitializeSessionList(Module);
            ((NOAHClient)Patient).FireSessionsChanged();
            ((NOAHClient)Patient).SelectedSession = null;

        }


        /// <summary>
        /// This overload and Update both end in the internal Save, so they behave the same.
        /// </summary>
        public void Save(bool isLogging = true)
        {
            Save();
        }

        /// <summary>
        /// Formats with the invariant culture, so the text follows the MM/dd/yyyy HH:mm:ss pattern
        /// whatever the machine's regional settings are.
        /// </summary>
        public override string ToString() => CreateDate.ToString(CultureInfo.InvariantCulture);

        public void Update()
        {
            Save();
        }

        public event PropertyChangedEventHandler PropertyChanged;
    }
}
