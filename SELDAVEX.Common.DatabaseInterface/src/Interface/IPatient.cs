/*
 * A patient record with its demographic fields and its sessions. GetInstance<ISession>() creates
 * a new session for this patient; Save stores the patient in its database.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Describes a patient record that a database hands out. Its settable fields cover name,
    /// address, contact, insurance and import data, while Id, Country, Clinic, Sessions and
    /// SelectedSession can only be read. SessionsChanged carries no arguments, so a listener reads
    /// Sessions again to see the change. Active is a nullable bool, so a patient may be marked
    /// neither active nor inactive. Gender takes the Gender enum, where aliases share a value:
    /// Gender.female and Gender.Female are both 2 and compare equal. A plain Save() call passes
    /// true for isLogging.
    /// </summary>
    public interface IPatient : IPropertyCollection, INotifyPropertyChanged
    {
        event Action SessionsChanged;

        int Id { get; }

        bool? Active { get; set; }

        Guid UniqueId { get; set; }

        string SocialSecurityNumber { get; set; }

        string PatientNo { get; set; }

        DateTime BirthDate { get; set; }

        DateTime ExpectedBirthDate { get; set; }

        Gender Gender { get; set; }

        string FirstName { get; set; }

        string Middlename { get; set; }

        string LastName { get; set; }

        string Address { get; set; }

        string Address2 { get; set; }

        string Address3 { get; set; }

        string City { get; set; }

        string ZipCode { get; set; }

        string County { get; set; }

        string Country { get; }

        DateTime CreateDate { get; set; }

        string Physician { get; set; }

        string Mobile { get; set; }

        string Phone { get; set; }

        string Email { get; set; }

        string Insurer { get; set; }

        string InsuranceNumber { get; set; }

        bool IsInsured { get; set; }

        string Salutation { get; set; }

        string Title { get; set; }

        string ReferredBy { get; set; }

        string Initials { get; set; }

        string Municipal { get; set; }

        string State { get; set; }

        int CountryId { get; set; }

        string Fax { get; set; }

        DateTime UpdateDate { get; set; }

        string MothersName { get; set; }

        string Occupation { get; set; }

        string Remarks { get; set; }

        string BillingNumber { get; set; }

        string XmlInfo { get; set; }

        bool IsImported { get; set; }

        string ImportSource { get; set; }

        string Other1 { get; set; }

        string Other2 { get; set; }

        IImage Image { get; set; }

        IClinic Clinic { get; }

        IEnumerable<ISession> Sessions { get; }

        ISession SelectedSession { get; }

        void Delete();

        void Save(bool isLogging = true);

        T GetInstance<T>() where T : class;
    }
}
