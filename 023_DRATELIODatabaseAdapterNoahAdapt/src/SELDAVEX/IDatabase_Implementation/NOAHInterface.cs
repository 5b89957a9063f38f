/*
 * Exposes the module host as a read-only IDatabase whose only patient is CurrentClient and whose
 * only examiner is CurrentUser. The Clients list, SelectedPatient and patient searches all wrap
 * these fields, and searches return the client only when the search text is empty. Changing the
 * selection, creating records and the property collection are refused. GetInterface hands out
 * version information. The event helpers let derived classes raise events, and
 * PatientChangedHelper yields null while LockEvents is set.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Registration;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
	public class NOAHInterface : EternalMarshalByRefObject, IDatabase
	{
		/// <summary>
		/// Nothing in this class assigns these, so until a derived class does, SelectedPatient,
		/// SelectedExaminer, Clients and Find hand out null.
		/// </summary>
		protected NOAHClient CurrentClient = null;
		protected NOAHUser CurrentUser = null;
		#region Flags
		protected string StrPlatform;
		protected string StrPlatformVersion;
		#endregion
		protected INoahXModuleInterface NoahXModuleServerInterface;
		#region Events

		public event Action<int, int> PatientChanged;
		public event Action<int> ExaminerChanged;
		public event Action<int> SessionChanged;
		public event Action<bool> LogonStatusChanged;
		public event Action<ConnectionStatus> ConnectionStatusChanged;
		public event Action PrepareSwitchPatient;

		/// <summary>
		/// The helpers let derived classes read event delegates, which C# only allows inside the
		/// declaring class; the result may be null and must be checked before invoking.
		/// </summary>
		protected Action PrepareSwitchPatientHelper
		{
			get
			{
				return PrepareSwitchPatient;
			}
		}

		protected Action<int, int> PatientChangedHelper
		{
			get
			{
				// Returns null while LockEvents is true, so an invoker that null-checks skips
				// PatientChanged subscribers during that time.
				return LockEvents ? null : PatientChanged;
			}
		}

		protected Action<ConnectionStatus> ConnectionStatusChangedHelper
		{
			get
			{
				return ConnectionStatusChanged;
			}
		}
		#endregion

		#region IDatabase Members.
		public DatabaseType DatabaseType
		{
			get
			{
				return DatabaseType.Local;
			}
		}

		public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count, Expression<Func<T, object>> sortProperty = null, bool ascending = true, bool searchOnSortProperty = false)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// count is always set to 0, and skip and take do not affect the result; types other than
		/// IPatient give null rather than an empty sequence.
		/// </summary>
		public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count)
		{
			// Return the current patient
			if (typeof(T) == typeof(IPatient))
			{
				count = 0;
				return Find<T>(searchCriteria);
			}
			else
			{
				count = 0;
				return null;
			}
		}

		/// <summary>
		/// For IPatient, a null or empty search text gives a one-element list holding
		/// SelectedPatient, and any other text gives an empty list. The cast of
		/// List&lt;IPatient&gt; to IEnumerable&lt;T&gt; succeeds because T is exactly IPatient in
		/// this branch.
		/// </summary>
		public IEnumerable<T> Find<T>(string searchCriteria)
		{
			// Return the current client
			if (typeof(T) == typeof(IPatient))
			{
				List<IPatient> list = new List<IPatient>();
				if (string.IsNullOrEmpty(searchCriteria))
				{
					list.Add(SelectedPatient);
				}
				return list as IEnumerable<T>;
			}
			else
			{
				return null;
			}
		}

		public IPatient SelectedPatient
		{
			get
			{
				return CurrentClient;
			}
			set
			{
				throw new NotSupportedException("Client cannot be cahnged in Noah.");
			}
		}

		public IClinic SelectedClinic
		{
			get;
			private set;
		}

		public ISession SelectedSession
		{
			get;
			private set;
		}

		public IExaminer SelectedExaminer
		{
			get
			{
				return CurrentUser;
			}
			set
			{
				throw new NotSupportedException("Client cannot be cahnged in Noah.");
			}
		}

		/// <summary>
		/// Always a fresh one-element list; if no client is set, that single element is null.
		/// </summary>
		public IEnumerable<IPatient> Clients
		{
			get
			{
				List<IPatient> clients = new List<IPatient>();
				clients.Add(this.SelectedPatient);
				return clients;
			}
		}

		public IPatient GetClient(Guid uniqueId)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		public bool HasData
		{
			get;
			set;
		}

		public bool AllowSwitchPatient
		{
			get;
			set;
		}

		public IPatient NewClient(string firstName, string lastName, DateTime birhtDate, Gender gender, Guid uniqueId)
		{
			throw new NotSupportedException("The method or operation is not supported.");
		}

		public virtual bool IsConnected
		{
			get;
			private set;
		}

		public virtual ConnectionError ConnectionError
		{
			get;
			private set;
		}

		public virtual bool AllowSwitchPatientServiceSide
		{
			get;
			private set;
		}

		public bool LockEvents { get;  set; }
		#endregion
		#region Properteis Helpers
		/// <summary>
		/// These setters are write-only; the values land in StrPlatform and StrPlatformVersion,
		/// readable only from this class and derived classes.
		/// </summary>
		public string Platform
		{
			set
			{
				StrPlatform = value;
			}
		}

		public string PlatformVersion
		{
			set
			{
				StrPlatformVersion = value;
			}
		}

		#endregion
		#region Methods
		public void AddPatient(IPatient patient)
		{            
			throw new NotImplementedException();
		}

		public void AddSession(ISession session)
		{        
			throw new NotImplementedException();
		}

		/// <summary>
		/// Creates a new NoahVersionInformation on every request; any other interface type yields
		/// null. It is virtual so derived classes can offer more interfaces.
		/// </summary>
		public virtual T GetInterface<T>() where T : class
		{
			if (typeof(T) == typeof(INoahVersionInformation))
			{
				return new NoahVersionInformation() as T;
			}
			
			return null as T;
		}

		public T GetInstance<T>() where T : class
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Never shows a selector and always reports false.
		/// </summary>
		public virtual bool ShowPatientSelector()
		{            
			return false;
		}
		
		public virtual object DatabaseIdentifier
		{
			get
			{
				throw new System.NotImplementedException("Needs to somehow point to the new ModuleAPI abject");
			}
		}
		
		public void Disconnect()
		{
		}
		
		#endregion
		#region IPropertyCollection Members
		public IEnumerable<string> PropertyNames
		{
			get;
			private set;
		}

		public object this[string propertyName]
		{
			get
			{
				throw new NotImplementedException();
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public bool PropertyExists(string propertyName)
		{
			return false;
		}

		public Type GetPropertyType(string propertyName)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
