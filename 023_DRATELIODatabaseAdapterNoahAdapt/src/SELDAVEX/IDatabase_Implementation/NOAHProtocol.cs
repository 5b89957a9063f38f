/*
 * Plain data holder for a protocol: identity and name are settable auto-properties with no
 * validation, and PropertyChanged is never raised in this class. The property collection reports
 * no properties, while its indexer and type lookup throw NotImplementedException for every name.
 * Settings starts as null and keeps whatever is assigned.
 */
using System.ComponentModel;
using SELDAVEX.Common.DatabaseInterface;
using System;
using System.Collections.Generic;

namespace DRATELIO.Database.Adapter.NoahAdapter.SELDAVEX.IDatabase_Implementation
{
    /// <summary>
    /// ok. This is an absolute hack because there are so many unused parameters.
    /// The protocol that was in the DB for the Noah1-5 with such many empty fields,
    /// this will stay for a while also in the adapter.
    /// 
    /// </summary>
    public class NOAHProtocol : EternalMarshalByRefObject, IProtocol, INotifyPropertyChanged
    {
        #region IProtocol
        public Guid UniqueId
        {
            get;
            set;
        }

        /// <summary>
        /// A Guid here, unlike the ModuleId enum that the client and session code use.
        /// </summary>
        public Guid ModuleId
        {
            get;
            set;
        }

        public Guid ApplicationId
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }
        #endregion


        #region IPropertyCollection

        /// <summary>
        /// Never assigned in this class, so it reads null.
        /// </summary>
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

        /// <summary>
        /// Always false, matching the indexer, which throws for every name.
        /// </summary>
        public bool PropertyExists(string propertyName)
        {
            return false;
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// NOAH module can't save settings
        /// </summary>
        public byte[] Settings { get; set; } = null;
    }
}
