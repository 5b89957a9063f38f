/*
 * Presents the host's logged-in user as an IExaminer. Name and Initials are forwarded live to the
 * module interface's CurrentUser, and writes to them are dropped. Save, Delete and the
 * named-property indexer throw NotSupportedException, so the examiner can be read but never
 * persisted.
 */
namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using global::SELDAVEX.Common.DatabaseInterface;

    public class NOAHUser : IExaminer
    {
        public event PropertyChangedEventHandler PropertyChanged;
        private readonly NoahX_Interfaces.INoahXModuleInterface m_noahModuleServer;
        /// <summary>
        /// Keeps the module interface without checking it. A null interface or a missing current
        /// user only shows up on the first Name or Initials read, as a NullReferenceException.
        /// </summary>
        public NOAHUser(NoahX_Interfaces.INoahXModuleInterface moduleserver)
        {
            m_noahModuleServer = moduleserver;
        }

        public void Save()
        {
            throw new NotSupportedException("not supported by Himsa");
        }

        public void Delete()
        {
            throw new NotSupportedException("not supported by Himsa");
        }
        #region Interface implementation

        public int Id {
            get; private set;
        }

        public Guid UniqueId
        {
            get; set;
        }

        public string Name
        {
            get
            {
                // Nothing is cached, so a user change in the host is visible on the next read;
                // Initials works the same way.
                return m_noahModuleServer.CurrentUser.Name;
            }
            set
            {
                /// NOT in use for me.
            }
        }

        public string Initials
        {
            get
            {
                return m_noahModuleServer.CurrentUser.Initials;
            }
            set
            {
                /// NOT in use for me.
            }
        }

        /// <summary>
        /// From here on, the properties are independent of the host. They hold only what callers
        /// assign and start from default values.
        /// </summary>
        public DateTime CreateDate
        {
            get; set;
        }

        public bool IsEnabled
        {
            get; set;
        }

        public string UserName
        {
            get; set;
        }

        public string Pid
        {
            get; set;
        }

        public string Title
        {
            get; set;
        }

        public string Department
        {
            get; set;
        }

        public DateTime UpdateDate
        {
            get; set;
        }

        public string Address
        {
            get; set;
        }

        public string Address2
        {
            get; set;
        }

        public string State
        {
            get; set;
        }

        public string County
        {
            get; set;
        }

        public string City
        {
            get; set;
        }

        public string ZipCode
        {
            get; set;
        }

        public int CountryId
        {
            get; set;
        }

        public string Country
        {
            get; private set;
        }

        public string WorkMobile
        {
            get; set;
        }

        public string WorkPhone
        {
            get; set;
        }

        public string WorkPhoneDirect
        {
            get; set;
        }

        public string WorkEmail
        {
            get; set;
        }

        public string Telephone
        {
            get; set;
        }

        public string Fax
        {
            get; set;
        }

        public string Email
        {
            get; set;
        }

        public bool IsEvaluator
        {
            get; set;
        }

        public string XmlInfo
        {
            get; set;
        }

        public string Remarks
        {
            get; set;
        }

        public IImage Image
        {
            get; set;
        }

        public IClinic Clinic
        {
            get; private set;
        }

        public IEnumerable<ISession> Sessions
        {
            get; private set;
        }

        /// <summary>
        /// PropertyNames is empty and PropertyExists is always false, which matches the indexer
        /// below rejecting every name.
        /// </summary>
        public IEnumerable<string> PropertyNames
        {
            get { return new string[0]; }
        }

        public bool PropertyExists(string propertyName)
        {
            return false;
        }

        public Type GetPropertyType(string propertyName)
        {
            return null;
        }

        public object this[string propertyName]
        {
            get
            {
                throw new NotSupportedException("The property is not supported.");
            }

            set
            {
                throw new NotSupportedException("The property is not supported.");
            }
        }

        #endregion
    }
}
