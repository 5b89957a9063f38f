/*
 * Presents the host's current client as an IPatient. Every personal field is read live from
 * NoahModuleServer.CurrentClient on each get, so no client data is cached here and values follow
 * whichever client the host has open. Sessions are fetched per supported module through a session
 * factory, cached per ModuleId in Sessionlists, and merged into one observable collection. A host
 * action list change drops those caches and the merged collection and raises SessionsChanged, so
 * the next read of Sessions rebuilds from fresh factory lists. Creating a session first
 * invalidates that module's cache and the merged collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using SELDAVEX.Common.DatabaseInterface;
using System.ComponentModel;
using System.Timers;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.Noah_Interfaces;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
	/// <summary>
	/// SELDAVEX IPatient interface implementation for NOAH
	/// </summary>
	public class NOAHClient : EternalMarshalByRefObject, IPatient, INotifyPropertyChanged
	{
		/// <summary>
		/// Host module interface that every property getter and session lookup goes through; the
		/// constructor assigns it first because everything else depends on it.
		/// </summary>
		protected INoahXModuleInterface NoahModuleServer;
		/// <summary>
		/// Merged session view built lazily by Sessions; null means it must be rebuilt, and
		/// UnsubscribeAndRemoveSessions resets it to null after detaching OnCollectionChanged.
		/// </summary>
		protected ObservableCollection<ISession> TheCollection;
		/// <summary>
		/// Session whose CreateDate matched the action given to the constructor, or null if that
		/// action was invalid or nothing matched.
		/// </summary>
		protected ISession CurrentSession;
		private static bool testWithErrorOrException = false;

		/// <summary>
		/// Constructor for a Noah client.
		/// </summary>
		/// <param name="moduleserver"></param>
		public NOAHClient(INoahXModuleInterface moduleserver, INoahXAction currentAction)
		{
			// Must be stored before FindCurrentSession runs, because that lookup reads
			// CurrentClient and builds session lists through this server.
			NoahModuleServer = moduleserver;
			if (currentAction.IsValid)
			{
				// Only a valid action is matched; otherwise CurrentSession stays null. The lookup
				// also caches the action module's list in Sessionlists as a side effect.
				CurrentSession = FindCurrentSession(currentAction);
			}
			// Subscribed after the initial lookup; from here on every action list change from the
			// host runs UpdateSessionList.
			NoahModuleServer.ActionListChanged += noahModuleServer_ActionListChanged;
		}

		/// <summary>
		/// Read and written through the "Validated" key of the string indexer.
		/// </summary>
		protected virtual bool Validated
		{
			get;
			set;
		}

		/// <summary>
		/// Raised by FireSessionsChanged once UpdateSessionList has dropped all cached session
		/// data, so listeners know to read Sessions again.
		/// </summary>
		public event Action SessionsChanged;

		/// <summary>
		/// Factory hooks used by the NewSession overloads; virtual so a derived client can supply
		/// its own session type, and each passes this client to the session as its owner.
		/// </summary>
		protected virtual NOAHSession NewNoahSession(ModuleId moduleId, string sessionName)
		{
			return new NOAHSession(NoahModuleServer, sessionName, moduleId, this);
		}

		/// <summary>
		/// Same as NewNoahSession but also hands the requested creation date to the session.
		/// </summary>
		protected virtual NOAHSession NewNoahSessionEx(ModuleId moduleId, string sessionName, DateTime createDate)
		{
			return new NOAHSession(NoahModuleServer, sessionName, moduleId, createDate, this);
		}

		protected virtual NOAHSession NewNoahSessionExEx(ModuleId moduleId, string sessionName, int alienModuleID)
		{
			return new NOAHSession(NoahModuleServer, sessionName, moduleId, this);
		}


		/// <summary>
		/// If reading the host client throws, Int32.MinValue is returned instead of propagating the
		/// exception.
		/// </summary>
		public int Id
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.ID;
				}
				catch
				{
					return Int32.MinValue;
				}
			}
		}
		public bool? Active { get; set; }

		/// <summary>
		/// Falls back to Guid.Empty when the host client cannot be read.
		/// </summary>
		public Guid UniqueId
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Guid;
				}
				catch
				{
					return Guid.Empty;
				}
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// The string getters share one pattern: the value is read live from CurrentClient, and any
		/// exception from the host yields an empty string, so they never throw to the caller.
		/// </summary>
		public string SocialSecurityNumber
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.SSNumber;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string PatientNo
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Number;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		/// <summary>
		/// Unlike the string properties there is no try/catch here, so a failure reading the host
		/// client propagates to the caller; CreateDate and Gender behave the same way.
		/// </summary>
		public DateTime BirthDate
		{
			get
			{
				return NoahModuleServer.CurrentClient.BirthDate;
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public DateTime ExpectedBirthDate { get; set; }

		/// <summary>
		/// Maps the host's numeric gender code: 1 gives Male, 2 gives Female, and any other value,
		/// for example 0, gives NotDefined.
		/// </summary>
		public Gender Gender
		{
			get
			{
				switch (NoahModuleServer.CurrentClient.Gender)
				{
					case 1: return Gender.Male;
					case 2: return Gender.Female;
					default: return Gender.NotDefined;
				}
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public string FirstName
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.FirstName;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Middlename
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.MiddleName;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string LastName
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.LastName;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		/// <summary>
		/// IPatient's single Address maps to the host's first address line; Address2 and Address3
		/// map to the second and third.
		/// </summary>
		public string Address
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Address1;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Address2
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Address2;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Address3
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Address3;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string City
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.City;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		/// <summary>
		/// Maps to the host's PostalCode field.
		/// </summary>
		public string ZipCode
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.PostalCode;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		/// <summary>
		/// Reads Province, the same host field that State returns.
		/// </summary>
		public string County
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Province;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Country
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Country;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public DateTime CreateDate
		{
			get
			{
				return NoahModuleServer.CurrentClient.CreateDate;
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public string Physician
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Physician;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}

		}

		public string Mobile
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.MobileTelephone;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Phone
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.HomeTelephone;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Email
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Email;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		/// <summary>
		/// Insurer maps to the host's first insurance field and InsuranceNumber to the second.
		/// </summary>
		public string Insurer
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Insurance1;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string InsuranceNumber
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Insurance2;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public bool IsInsured { get; set; }

		public string Salutation
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Salutation;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		public string Title
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Title;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		/// <summary>
		/// Maps to the host's Referral field.
		/// </summary>
		public string ReferredBy
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Referral;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}

		// unsupported functions
		public string Initials { get; set; }
		public string Municipal { get; set; }
		public string State
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Province;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}
		/// <summary>
		/// CountryId, Fax, UpdateDate and the other auto-properties here keep their values only in
		/// this object; nothing is read from or written to the host client.
		/// </summary>
		public int CountryId { get; set; }
		public string Fax { get; set; }
		public DateTime UpdateDate { get; set; }
		public string MothersName { get; set; }
		/// <summary>
		/// The host client has no occupation field, so this reads empty.
		/// </summary>
		public string Occupation
		{
			get
			{
				return "";
			}
			set
			{
				throw new Exception("Not implemented");
			}
		}
		public string Remarks { get; set; }
		public string BillingNumber { get; set; }
		public string XmlInfo { get; set; }
		public bool IsImported { get; set; }
		public string ImportSource { get; set; }

		public IImage Image // unsupported
		{
			get;
			set;
		}

		public IClinic Clinic // unsupported
		{
			get;
			private set;
		}

		/// <summary>
		/// Returns an empty collection when the host has no valid client, and leaves the cache
		/// untouched. Otherwise TheCollection is built once: modules are visited in
		/// SupportedModules order and each module's sessions are appended newest CreateDate first.
		/// Ordering is therefore newest-first within a module, not across modules. Example: module
		/// A with sessions from days 1 and 3, then module B with a session from day 2, gives A3,
		/// A1, B2.
		/// </summary>
		public IEnumerable<ISession> Sessions
		{
			get
			{
				if (!NoahModuleServer.CurrentClient.IsValid)
					return new System.Collections.ObjectModel.Collection<ISession>();

				if (TheCollection == null)
				{
					TheCollection = new ObservableCollection<ISession>();
					// get all sessions supported by the adapter
					foreach (var module in DependencySingleton.Instance.SupportedModules)
					{
						// OrderByDescending works on a copy, so the cached list that FindSessions
						// returns keeps its factory order.
						List<ISession> list = FindSessions(module).OrderByDescending(x => x.CreateDate).ToList();
						// The CollectionChanged handler is attached only after filling, so these
						// initial Add calls do not reach OnCollectionChanged and loaded sessions
						// are not saved again.
						list.ForEach(TheCollection.Add);
					}

					// subscribe to changes 
					TheCollection.CollectionChanged += OnCollectionChanged;
				}
				return TheCollection;
			}
		}

		public void Delete()
		{
			throw new NotImplementedException();
		}

		public void Save(bool isLogging = true)
		{
			Save();
		}

		public void Update()
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// The getter returns the session matched from the constructor's action.
		/// </summary>
		public ISession SelectedSession
		{
			get
			{
				return CurrentSession;
			}
			set
			{
				CurrentSession = null;
			}
		}

		#region IPropertyCollection
		public IEnumerable<string> PropertyNames => new string[] { "EditAllowed", "Validated", "Test" };

		public bool Test { get; set; }

		/// <summary>
		/// Only "EditAllowed", "Validated" and "Test" are recognised; any other name, including
		/// null, returns false.
		/// </summary>
		public bool PropertyExists(string propertyName)
		{
			switch (propertyName)
			{
				case "EditAllowed": return true;
				case "Validated": return true;
				case "Test": return true;
				default: return false;
			}
		}

		public object this[string propertyName]
		{
			get
			{
				// EditAllowed compares CreateDate with DateTime.Today exactly, tick for tick. A
				// CreateDate of today at 00:00 gives true, while any time component or any other
				// day gives false. Because CreateDate reads the host client, a failed read throws
				// here. Unknown keys throw NotSupportedException.
				switch (propertyName)
				{
					// we assume here is Validator not present and that Noah will update the editing flag 	
					case "EditAllowed": return CreateDate.Equals(DateTime.Today);
					case "Validated": return Validated;
					case "Test": return Test;
					default: throw new NotSupportedException("The property is not supported.");
				}
			}

			// Only "Validated" is written, and its value must be a bool or the cast throws; other
			// names are ignored without error.
			set
			{
				switch (propertyName)
				{
					case "Validated": Validated = (bool)value; break;
				}
			}
		}

		public Type GetPropertyType(string propertyName)
		{
			// intentional unsupported
			return null;
		}

		#endregion
		#region IDatabaseObject 
		/// <summary>
		/// Only ISession is supported. It returns a new unnamed session for the module value 0,
		/// which also invalidates that module's cached list through NewSession; every other type
		/// yields null.
		/// </summary>
		public T GetInstance<T>() where T : class
		{
			if (typeof(T) == typeof(ISession))
			{
				return NewSession("", 0) as T;
			}
			return null;
		}

		#endregion

		/// <summary>
		/// Saves each session added to the merged collection after it was built, so adding to
		/// Sessions persists the session through NOAHSession.Save. Only Add actions are handled,
		/// and removals and resets do nothing. The foreach casts every new item to NOAHSession, so
		/// any other ISession type throws InvalidCastException.
		/// </summary>
		private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
		{
			if (notifyCollectionChangedEventArgs.Action == NotifyCollectionChangedAction.Add)
			{
				if (notifyCollectionChangedEventArgs.NewItems.Count > 0)
				{
					if (testWithErrorOrException)
					{
						testWithErrorOrException = false;
					}
					foreach (NOAHSession newSession in notifyCollectionChangedEventArgs.NewItems)
					{
						newSession.Save();
					}
				}
			}
		}

		/// <summary>
		/// Drops the cached lists for the listed modules, clears the merged collection and raises
		/// SessionsChanged, so the next read fetches fresh lists from the session factories. Only
		/// these eight module caches are cleared; a cached list for any other ModuleId stays in
		/// Sessionlists.
		/// </summary>
		public void UpdateSessionList()
		{
			// force updating session list
			Sessionlists.Remove(ModuleId.Oae);
			Sessionlists.Remove(ModuleId.Aud);
			Sessionlists.Remove(ModuleId.Tymp);
			Sessionlists.Remove(ModuleId.Abr);
			Sessionlists.Remove(ModuleId.Teoae);

			Sessionlists.Remove(ModuleId.Rgp);
			Sessionlists.Remove(ModuleId.VideoNystagmography);
			Sessionlists.Remove(ModuleId.Vhit);
			UnsubscribeAndRemoveSessions();
			FireSessionsChanged();
		}

		/// <summary>
		/// Both indexes are ignored; any change refreshes the whole session list.
		/// </summary>
		private void noahModuleServer_ActionListChanged(int SessionIndex, int ActionIndex)
		{
			UpdateSessionList();
		}

		public void UpdateClient()
		{
			throw new NotImplementedException("IDB2 - need to imlement Client update events");
		}


		/// <summary>
		/// Creates a new session for the given module.
		/// </summary>
		/// <returns></returns>
		public ISession NewSession(string sessionName, ModuleId moduleId)
		{
			// Invalidation comes first, so the next read of Sessions fetches this module's list
			// from its factory again instead of from the cache.
			ReinitializeSessionList(moduleId);
			return NewNoahSession(moduleId, sessionName);
		}

		public ISession NewSession(string sessionName, ModuleId moduleId, DateTime createDate)
		{
			ReinitializeSessionList(moduleId);
			return NewNoahSessionEx(moduleId, sessionName, createDate);
		}

		public ISession NewSession(string sessionName, ModuleId moduleId, int alienModuleID)
		{
			ReinitializeSessionList(moduleId);
			return NewNoahSessionExEx(moduleId, sessionName, alienModuleID);
		}

		/// <summary>
		/// Returns no raw sessions.
		/// </summary>
		/// <returns></returns>
		public IEnumerable<ISession> GetRawSessions(string recordingSoftware)
		{
			yield break;
		}

		/// <summary>
		/// Refresh and returns all the sessions of a given module or all the sessions if -1
		/// Session will be done only one time on request.
		/// </summary>
		private IEnumerable<ISession> GetSessions(ModuleId moduleId)
		{
			// An invalid host client yields an empty list without touching the cache. A ModuleId
			// of -1 collects every supported module's sessions, unsorted, in SupportedModules
			// order. An unsupported module gives an empty array. Otherwise the cached list itself
			// is returned, not a copy.
			if (!NoahModuleServer.CurrentClient.IsValid)
				return new List<ISession>();
			if ((int)moduleId == -1)
			{
				// get all sessions supported by the adapter
				List<ISession> allList = new List<ISession>();
				foreach (ModuleId module in DependencySingleton.Instance.SupportedModules)
					allList.AddRange(FindSessions(module));
				return allList;
			}
			else
			{
				// check if the moduleId is supported by the adapter
				if (Array.IndexOf(DependencySingleton.Instance.SupportedModules, moduleId) == -1)
					return new ISession[] { };

				// return the session for the specific module
				return FindSessions(moduleId);
			}
		}

		/// <summary>
		/// Save any changes done to this object.
		/// </summary>
		public void Save()
		{
			// empty, Noah saves did not really worked
		}

		/// <summary>
		/// Helper method to fire the SessionsChanged event. Must be called public to be useful.
		/// </summary>
		public void FireSessionsChanged()
		{
			if (SessionsChanged != null)
			{
				SessionsChanged();
			}
		}

		/// <summary>
		/// Forgets one module's cached list and the merged collection; other modules keep their
		/// cache and are reused when Sessions is rebuilt.
		/// </summary>
		public void ReinitializeSessionList(ModuleId moduleId)
		{
			Sessionlists.Remove(moduleId);
			UnsubscribeAndRemoveSessions();
		}

		/// <summary>
		/// Per-module session lists, filled lazily by FindSessions and emptied by UpdateSessionList
		/// and ReinitializeSessionList; callers of FindSessions receive these same list instances.
		/// </summary>
		protected Dictionary<ModuleId, List<ISession>> Sessionlists = new Dictionary<ModuleId, List<ISession>>();

		/// <summary>
		/// Resolves the action's module, then returns the first session whose CreateDate exactly
		/// equals the action's display date; a difference of even one tick means no match, and null
		/// is returned if nothing matches.
		/// </summary>
		private ISession FindCurrentSession(INoahXAction currentAction)
		{
			ModuleId moduleId = DependencySingleton.Instance.GetModuleIDFromAction(currentAction);
			IEnumerable<ISession> sessions = GetSessions(moduleId);
			DateTime date = NoahXActionExtensions.DisplayDateTime(currentAction, moduleId);
			foreach (var session in sessions)
			{
				if (date == session.CreateDate)
					return session;
			}
			return null;
		}

		/// <summary>
		/// Detaches the handler before dropping the reference, so the discarded collection no
		/// longer triggers saves; the null makes Sessions rebuild on its next read.
		/// </summary>
		private void UnsubscribeAndRemoveSessions()
		{
			// unsubscribe and remove sessions
			if (TheCollection != null)
			{
				TheCollection.CollectionChanged -= OnCollectionChanged;
				TheCollection = null;
			}
		}

		/// <summary>
		/// Returns the cached list when present; otherwise it asks the module's session factory to
		/// create one. A missing factory or a null list is not cached, so the factory is asked
		/// again on the next call, and a fresh empty list is returned meanwhile. Add cannot meet a
		/// duplicate key because TryGetValue just found none.
		/// </summary>
		private List<ISession> FindSessions(ModuleId moduleId)
		{
			List<ISession> sessionlist = null;
			Sessionlists.TryGetValue(moduleId, out sessionlist);
			if (sessionlist == null)
			{
				sessionlist = DependencySingleton.Instance.GetSessionsFactory(moduleId, NoahModuleServer)?.CreateSessionList();
				// performance optimization, store session list under similar session collection
				if (sessionlist != null)
				{
					Sessionlists.Add(moduleId, sessionlist);
				}
			}

			return sessionlist ?? (sessionlist = new List<ISession>());
		}

		/// <summary>
		/// Builds one line per field, each ending in \n; BirthDate, Gender and CreateDate throw
		/// when the host client cannot be read, and that makes the whole call throw.
		/// </summary>
		public override string ToString()
		{
			string s = "";
			s += $"Id: {Id}\n";
			s += "SocialSecurityNumber: " + SocialSecurityNumber + "\n";
			s += "PatientNo: " + PatientNo + "\n";
			s += "FirstName: " + FirstName + "\n";
			s += "Middlename: " + Middlename + "\n";
			s += "LastName: " + LastName + "\n";
			s += "Address: " + Address + "\n";
			s += "Address2: " + Address2 + "\n";
			s += "Address3: " + Address3 + "\n";
			s += "City: " + City + "\n";
			s += "ZipCode: " + ZipCode + "\n";
			s += "County: " + County + "\n";
			s += "Physician: " + Physician + "\n";
			s += "Mobile: " + Mobile + "\n";
			s += "Phone: " + Phone + "\n";
			s += "Email: " + Email + "\n";
			s += "Insurer: " + Insurer + "\n";
			s += "InsuranceNumber: " + InsuranceNumber + "\n";
			s += $"IsInsured: {IsInsured}\n";
			s += "ReferredBy: " + ReferredBy + "\n";
			s += "Initials: " + Initials + "\n";
			s += "Municipal: " + Municipal + "\n";
			s += "State: " + State + "\n";
			s += $"CountryId: {CountryId}\n";
			s += "Country: " + Country + "\n";
			s += "Fax: " + Fax + "\n";
			s += "MothersName: " + MothersName + "\n";
			s += "Occupation: " + Occupation + "\n";
			s += "Remarks: " + Remarks + "\n";
			s += "BillingNumber: " + BillingNumber + "\n";
			s += "XmlInfo: " + XmlInfo + "\n";
			s += $"IsImported: {IsImported}\n";
			s += "ImportSource: " + ImportSource + "\n";
			s += "Salutation: " + Salutation + "\n";
			s += "Title: " + Title + "\n";
			s += $"UniqueId: {UniqueId}\n";
			s += $"BirthDate: {BirthDate}\n";
			s += $"Gender: {Gender}\n";
			s += $"CreateDate: {CreateDate}\n";
			s += $"UpdateDate: {UpdateDate}\n";
			s += "Other1: " + Other1 + "\n";
			s += "Other2: " + Other2 + "\n";

			return s;
		}

		public string Other1
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Other1;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new NotImplementedException();
			}
		}


		public string Other2
		{
			get
			{
				try
				{
					return NoahModuleServer.CurrentClient.Other2;
				}
				catch
				{
					return "";
				}
			}
			set
			{
				throw new NotImplementedException();
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;
	}
}
