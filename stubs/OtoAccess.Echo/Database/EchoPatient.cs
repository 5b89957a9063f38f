// Stand-in for the ADI clinic database host's SDK: a patient record. Save stores it in its
// EchoDatabase and gives it an id; its sessions are those saved for it.
namespace OtoAccess.Echo.Database
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using SELDAVEX.Common.DatabaseInterface;

    public class EchoPatient : PropertyBag, IPatient
    {
        private readonly List<ISession> m_sessions = new List<ISession>();

        internal EchoPatient(EchoDatabase database)
        {
            Database = database;
            UniqueId = Guid.NewGuid();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public event Action SessionsChanged;

        internal EchoDatabase Database { get; }

        public int Id { get; private set; }

        public bool? Active { get; set; }

        public Guid UniqueId { get; set; }

        public string SocialSecurityNumber { get; set; }

        public string PatientNo { get; set; }

        public DateTime BirthDate { get; set; }

        public DateTime ExpectedBirthDate { get; set; }

        public Gender Gender { get; set; }

        public string FirstName { get; set; }

        public string Middlename { get; set; }

        public string LastName { get; set; }

        public string Address { get; set; }

        public string Address2 { get; set; }

        public string Address3 { get; set; }

        public string City { get; set; }

        public string ZipCode { get; set; }

        public string County { get; set; }

        public string Country { get; set; }

        public DateTime CreateDate { get; set; }

        public string Physician { get; set; }

        public string Mobile { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Insurer { get; set; }

        public string InsuranceNumber { get; set; }

        public bool IsInsured { get; set; }

        public string Salutation { get; set; }

        public string Title { get; set; }

        public string ReferredBy { get; set; }

        public string Initials { get; set; }

        public string Municipal { get; set; }

        public string State { get; set; }

        public int CountryId { get; set; }

        public string Fax { get; set; }

        public DateTime UpdateDate { get; set; }

        public string MothersName { get; set; }

        public string Occupation { get; set; }

        public string Remarks { get; set; }

        public string BillingNumber { get; set; }

        public string XmlInfo { get; set; }

        public bool IsImported { get; set; }

        public string ImportSource { get; set; }

        public string Other1 { get; set; }

        public string Other2 { get; set; }

        public IImage Image { get; set; }

        public IClinic Clinic => null;

        public IEnumerable<ISession> Sessions => m_sessions;

        /// <summary>The stand-in host has no session selection of its own.</summary>
        public ISession SelectedSession => null;

        public void Save(bool isLogging = true)
        {
            if (Id == 0)
                Id = Database.NextId();
            Database.Store(this);
        }

        public void Delete() => Database.Remove(this);

        /// <summary>A new session of this patient, stored when it is saved.</summary>
        public T GetInstance<T>() where T : class =>
            typeof(T) == typeof(ISession) ? new EchoSession(this) as T : null;

        internal void Store(EchoSession session)
        {
            if (Id == 0)
                throw new InvalidOperationException("The patient of a session must be saved first.");
            if (!m_sessions.Contains(session))
                m_sessions.Add(session);
            SessionsChanged?.Invoke();
        }

        internal void Remove(EchoSession session)
        {
            if (m_sessions.Remove(session))
                SessionsChanged?.Invoke();
        }
    }
}
