/*
 * Represents the single patient that the in-memory store holds, as plain settable demographic
 * fields plus one way to create a session. A caller gets a session through GetInstance<ISession>,
 * which stores it as SelectedSession. Sessions is computed from that one reference, so the patient
 * only ever exposes the session it created most recently. The containing VolatileDatabase reads
 * SelectedSession through this object rather than keeping its own copy.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.SybeNo.Class;
using System;
using System.Collections.Generic;

namespace DRATELIO.Database.Adapter.VolatileAdapter
{
    /// <summary>
    /// Internal, so only code in this assembly, such as VolatileDatabase, constructs patients;
    /// everyone else sees them only through IPatient.
    /// </summary>
    internal class Patient :
        IPatient
    {
        #region IPropertyCollection
        public IEnumerable<string> PropertyNames { get; }

        public object this[string propertyName]
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public bool PropertyExists(string propertyName)
        {
            throw new NotImplementedException();
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IPatient

        /// <summary>
        /// No setter, and nothing here assigns it, so every patient reports zero.
        /// </summary>
        public int Id { get; }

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

        public DateTime CreateDate { get; set; }

        public string Physician { get; set; }

        public string Mobile { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string Insurer { get; set; }

        public string InsuranceNumber { get; set; }

        public bool IsInsured { get; set; }

        public string ReferredBy { get; set; }

        public string Initials { get; set; }

        public string Municipal { get; set; }

        public string State { get; set; }

        public int CountryId { get; set; }

        /// <summary>
        /// Get-only and never assigned, so it stays null whatever CountryId is set to.
        /// </summary>
        public string Country { get; }

        public string Fax { get; set; }

        public DateTime UpdateDate { get; set; }

        public string MothersName { get; set; }

        public string Occupation { get; set; }

        public string Remarks { get; set; }

        public string BillingNumber { get; set; }

        public string XmlInfo { get; set; }

        public bool IsImported { get; set; }

        public string ImportSource { get; set; }

        public string Salutation { get; set; }

        public string Title { get; set; }

        public string Other1 { get; set; }

        public string Other2 { get; set; }

        public IImage Image { get; set; }

        /// <summary>
        /// Get-only and never assigned, so a volatile patient has no clinic.
        /// </summary>
        public IClinic Clinic { get; }

        /// <summary>
        /// Computed on each read from SelectedSession rather than stored, so earlier sessions are
        /// not kept once a new one is created.
        /// </summary>
        public IEnumerable<ISession> Sessions => SelectedSession.ToEnumerable();

        /// <summary>
        /// The private setter means only GetInstance&lt;ISession&gt; changes this; it is null until
        /// the first session is requested.
        /// </summary>
        public ISession SelectedSession { get; private set; }

        public event Action SessionsChanged;

        public void Delete()
        {
            throw new NotImplementedException();
        }

        public void Save(bool isLogging = true)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only ISession is supported. Each call builds a new Session bound to this patient and
        /// replaces SelectedSession, so calling it twice drops the first session from Sessions.
        /// Tests are created through Session.GetInstance instead, so asking here for ITest, or for
        /// any other type, throws NotSupportedException.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) == typeof(ISession))
            {
                SelectedSession = new Session(this);
                // The cast cannot produce null here, because T was just checked to be ISession and
                // Session implements it.
                return SelectedSession as T;
            }

            throw new NotSupportedException();
        }
        #endregion
    }
}
