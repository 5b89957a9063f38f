/*
 * The user who examines patients, with the work contact data that a report shows.
 */
namespace SELDAVEX.Common.DatabaseInterface
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;

    /// <summary>
    /// Describes an examiner record that a database hands out, with settable identity, address and
    /// work contact fields. Id, Country, Clinic and Sessions can only be read. A caller therefore
    /// sets the country through CountryId and cannot assign another clinic through this interface.
    /// Save and Delete are the only methods, and they act on the whole record. Values outside these
    /// properties are read and written by name through IPropertyCollection, and
    /// INotifyPropertyChanged lets a view follow edits to the fields.
    /// </summary>
    public interface IExaminer : IPropertyCollection, INotifyPropertyChanged
    {
        int Id { get; }

        Guid UniqueId { get; set; }

        string Name { get; set; }

        string Initials { get; set; }

        DateTime CreateDate { get; set; }

        bool IsEnabled { get; set; }

        string UserName { get; set; }

        string Pid { get; set; }

        string Title { get; set; }

        string Department { get; set; }

        DateTime UpdateDate { get; set; }

        string Address { get; set; }

        string Address2 { get; set; }

        string State { get; set; }

        string County { get; set; }

        string City { get; set; }

        string ZipCode { get; set; }

        int CountryId { get; set; }

        string Country { get; }

        string WorkMobile { get; set; }

        string WorkPhone { get; set; }

        string WorkPhoneDirect { get; set; }

        string WorkEmail { get; set; }

        string Telephone { get; set; }

        string Fax { get; set; }

        string Email { get; set; }

        bool IsEvaluator { get; set; }

        string XmlInfo { get; set; }

        string Remarks { get; set; }

        IImage Image { get; set; }

        IClinic Clinic { get; }

        IEnumerable<ISession> Sessions { get; }

        void Save();

        void Delete();
    }
}
