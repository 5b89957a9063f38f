/*
 * Holds examiner data taken from a Noah user so it can be handed out as an IExaminer. Only Name
 * and Initials are filled, and only in the constructor. Every other settable property keeps its
 * type's default until a caller assigns it. Nothing here reads from or writes back to Noah after
 * construction, so changing a property changes only this object.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.NoahX_Interfaces;
using SELDAVEX.Common.DatabaseInterface;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    class ExaminerLoadedFromDb : IExaminer
    {
        #region ctor

        /// <summary>
        /// A null user is accepted and leaves Name and Initials null, giving an examiner with no
        /// identifying data.
        /// </summary>
        public ExaminerLoadedFromDb(INoahXUser noahUser)
        {
            if (noahUser != null)
            {
                Name = noahUser.Name;
                Initials = noahUser.Initials;
            }
        }

        #endregion

        #region IExaminer, ExaminerWithPropertyCollection

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IDatabaseHelper

        public IEnumerable<string> PropertyNames { get; }

        public object this[string propertyName]
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        #endregion

        #region IExaminer - Properties

        /// <summary>
        /// Has no setter and no assignment, so every instance reports 0.
        /// </summary>
        public int Id { get; }

        public Guid UniqueId { get; set; }
        public string Name { get; set; }

        /// <summary>
        /// Name and Initials are copied once in the constructor; later changes to the Noah user are
        /// not reflected here.
        /// </summary>
        public string Initials { get; set; }
        /// <summary>
        /// Not taken from the Noah user, so it stays DateTime.MinValue unless a caller assigns it;
        /// the same holds for UpdateDate.
        /// </summary>
        public DateTime CreateDate { get; set; }

        //
        // Summary:
        //     If this is false, the patient is excluded and will not be found in list.
        public bool IsEnabled { get; set; }

        //
        // Summary:
        //     Username.
        public string UserName { get; set; }

        //
        // Summary:
        //     Personal id (e.g. social security number).
        public string Pid { get; set; }

        //
        // Summary:
        //     User title (e.g. medical title).
        public string Title { get; set; }

        //
        // Summary:
        //     Department.
        public string Department { get; set; }

        //
        // Summary:
        //     Last update time for person-list.
        public DateTime UpdateDate { get; set; }

        //
        // Summary:
        //     Address line one.
        public string Address { get; set; }

        //
        // Summary:
        //     Address line two.
        public string Address2 { get; set; }

        //
        // Summary:
        //     Abbreviated state name.
        public string State { get; set; }

        //
        // Summary:
        //     Abbreviated county name.
        public string County { get; set; }

        //
        // Summary:
        //     Abbreviated city name.
        public string City { get; set; }

        //
        // Summary:
        //     Zip code or postal code.
        public string ZipCode { get; set; }

        //
        // Summary:
        //     The country id
        public int CountryId { get; set; }

        //
        // Summary:
        //     Country name
        public string Country { get; }

        //
        // Summary:
        //     Mobile phone.
        public string WorkMobile { get; set; }

        //
        // Summary:
        //     Work phone.
        public string WorkPhone { get; set; }

        //
        // Summary:
        //     Direct dial work phone.
        public string WorkPhoneDirect { get; set; }

        /// <summary>
        /// Like the other contact fields, never filled from Noah; it holds only what a caller
        /// assigns.
        /// </summary>
        public string WorkEmail { get; set; }

        //
        // Summary:
        //     Telephone.
        public string Telephone { get; set; }

        //
        // Summary:
        //     Fax.
        public string Fax { get; set; }

        //
        // Summary:
        //     Email address.
        public string Email { get; set; }

        //
        // Summary:
        //     True, if examiner is evaluator in smart audiometry.
        public bool IsEvaluator { get; set; }

        //
        // Summary:
        //     XML config.
        public string XmlInfo { get; set; }

        //
        // Summary:
        //     Remarks.
        public string Remarks { get; set; }
        public IImage Image { get; set; }

        /// <summary>
        /// Clinic and Sessions have neither a setter nor an initializer, so they are always null on
        /// this type.
        /// </summary>
        public IClinic Clinic { get; }

        public IEnumerable<ISession> Sessions { get; }

        public bool PropertyExists(string propertyName)
        {
            throw new NotImplementedException();
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }

        public void Save()
        {
            throw new NotImplementedException();
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
