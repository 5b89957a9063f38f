// Stand-in for the ADI clinic database host's database server as one connection of its SDK presents
// it. The patients, the numbers and the selected patient are the host's (EchoHost), shared by every
// connection; it answers the paged, sorted text search. There is no host user interface: no patient
// selector, clinic or examiner.
namespace OtoAccess.Echo.Database
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;
    using SELDAVEX.Common.DatabaseInterface;

    public class EchoDatabase : PropertyBag, IDatabase
    {
        internal EchoDatabase(Guid applicationGuid)
        {
            ApplicationGuid = applicationGuid;
        }

        public event Action<int, int> PatientChanged;

        public event Action<int> ExaminerChanged;

        public event Action<int> SessionChanged;

        public event Action<bool> LogonStatusChanged;

        public event Action<ConnectionStatus> ConnectionStatusChanged;

        public event Action PrepareSwitchPatient;

        public Guid ApplicationGuid { get; }

        public DatabaseType DatabaseType => DatabaseType.Adi;

        public bool IsConnected { get; private set; } = true;

        public ConnectionError ConnectionError => ConnectionError.None;

        /// <summary>Whether the connected application reported unsaved data.</summary>
        public bool HasData { get; set; }

        public bool AllowSwitchPatient { get; set; }

        public bool AllowSwitchPatientServiceSide => false;

        public bool LockEvents { get; set; }

        public IPatient SelectedPatient
        {
            get => EchoHost.SelectedPatient;
            set => EchoHost.SelectedPatient = value;
        }

        public IClinic SelectedClinic => null;

        public ISession SelectedSession => SelectedPatient?.SelectedSession;

        public IExaminer SelectedExaminer => null;

        internal int NextId() => EchoHost.NextId();

        internal void Store(EchoPatient patient)
        {
            if (!EchoHost.Patients.Contains(patient))
                EchoHost.Patients.Add(patient);
        }

        internal void Remove(EchoPatient patient) => EchoHost.Patients.Remove(patient);

        /// <summary>
        /// Finds the stored records of type T whose first name, last name, social security number,
        /// patient number, id or unique id starts with the search text (any case); with
        /// searchOnSortProperty only the sort property is searched. An empty text finds all. count
        /// is the number found before skip and take.
        /// </summary>
        public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count, Expression<Func<T, object>> sortProperty, bool ascending = true, bool searchOnSortProperty = false)
        {
            var sortKey = sortProperty?.Compile();
            var found = EchoHost.Patients.OfType<T>()
                .Where(item => string.IsNullOrEmpty(searchCriteria) || SearchedValues(item, searchOnSortProperty ? sortKey : null)
                    .Any(value => value?.ToString()?.StartsWith(searchCriteria, StringComparison.CurrentCultureIgnoreCase) == true))
                .ToList();
            count = found.Count;
            IEnumerable<T> sorted = sortKey == null ? found : ascending ? found.OrderBy(sortKey) : found.OrderByDescending(sortKey);
            return sorted.Skip(skip).Take(take).ToList();
        }

        public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count) =>
            Find<T>(searchCriteria, skip, take, out count, null);

        public IEnumerable<T> Find<T>(string searchCriteria) => Find<T>(searchCriteria, 0, int.MaxValue, out _, null);

        private static IEnumerable<object> SearchedValues<T>(T item, Func<T, object> onlyValue)
        {
            if (onlyValue != null)
                return new[] { onlyValue(item) };
            var patient = (IPatient)item;
            return new object[] { patient.FirstName, patient.LastName, patient.SocialSecurityNumber, patient.PatientNo, patient.Id, patient.UniqueId };
        }

        public T GetInterface<T>() where T : class => null;

        /// <summary>A new patient, stored when it is saved.</summary>
        public T GetInstance<T>() where T : class =>
            typeof(T) == typeof(IPatient) ? new EchoPatient(this) as T : null;

        public bool ShowPatientSelector() => false;

        public void Disconnect() => IsConnected = false;
    }
}
