/*
 * Acts as the module database for the in-memory store and starts with one empty patient. The chain
 * from patient to session to test is built by GetInstance calls at each level. SelectedSession and
 * SelectedExaminer are read through the current patient on every access, so replacing
 * SelectedPatient changes both at once. Connection and capability properties are constants that
 * report a connected, writable, non-persistent store with no patient selector. Disconnect and
 * ClearCache have nothing to release.
 */
using SELDAVEX.Common.DatabaseInterface;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace DRATELIO.Database.Adapter.VolatileAdapter
{
    public class VolatileDatabase :
        IModuleDatabase
    {
        /// <summary>
        /// Internal, so instances come from VolatileDatabaseService.CreateDatabase. A patient
        /// exists from the start, so SelectedPatient is not null unless a caller sets it to null.
        /// </summary>
        internal VolatileDatabase()
        {
            SelectedPatient = new Patient();
        }

        #region Events

        public event Action<int, int> PatientChanged;

        /// <summary>
        /// The custom accessors have no backing delegate. Subscribing or unsubscribing throws
        /// NotSupportedException, so consumers must not attach handlers here, nor to SessionChanged
        /// or LogonStatusChanged.
        /// </summary>
        public event Action<int> ExaminerChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public event Action<int> SessionChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public event Action<bool> LogonStatusChanged
        {
            add { throw new NotSupportedException(); }
            remove { throw new NotSupportedException(); }
        }

        public event Action<ConnectionStatus> ConnectionStatusChanged;

        public event Action PrepareSwitchPatient;

        public event Action<IGrouping<DateTime, ISession>> SessionCreated;

        public event Action<int> SessionDeleted;
        #endregion

        #region IPropertyCollection

        public IEnumerable<string> PropertyNames => throw new NotImplementedException();

        public object this[string propertyName]
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        public DatabaseType DatabaseType => DatabaseType.Volatile;

        /// <summary>
        /// Constant, because there is no external connection; ConnectionError is likewise always
        /// None.
        /// </summary>
        public bool IsConnected => true;

        public ConnectionError ConnectionError => ConnectionError.None;

        public bool HasData
        {
            get => throw new NotImplementedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// Always reads false. Writing throws NotSupportedException, so callers must check before
        /// they set it.
        /// </summary>
        public bool AllowSwitchPatient
        {
            get => false;
            set => throw new NotSupportedException();
        }

        public bool AllowSwitchPatientServiceSide => false;

        public bool LockEvents
        {
            get => throw new NotSupportedException();
            set => throw new NotSupportedException();
        }

        /// <summary>
        /// The public setter accepts any IPatient, including null. Null makes SelectedSession and
        /// SelectedExaminer null through the ?. chain.
        /// </summary>
        public IPatient SelectedPatient { get; set; }

        public IClinic SelectedClinic { get; }

        /// <summary>
        /// Evaluated on every read, so after Patient.GetInstance&lt;ISession&gt; this returns the
        /// new session straight away.
        /// </summary>
        public ISession SelectedSession => SelectedPatient?.SelectedSession;

        /// <summary>
        /// This adapter's Session never assigns Examiner, so with its own patients this yields null
        /// even when a session exists.
        /// </summary>
        public IExaminer SelectedExaminer => SelectedSession?.Examiner;

        public Guid ApplicationGuid { get; }

        /// <summary>
        /// An iterator that yields one entry pairing Guid.Empty with MeasurementCategory.Unknown;
        /// GetModuleGuid likewise returns Guid.Empty for any categories.
        /// </summary>
        public IEnumerable<KeyValuePair<Guid, MeasurementCategory>> SupportedModules
        {
            get { yield return new KeyValuePair<Guid, MeasurementCategory>(Guid.Empty, MeasurementCategory.Unknown); }
        }

        public bool IsReadOnly => false;

        public bool IsPersistent => false;

        public bool HasPatientSelector => false;

        public bool DisconnectsOnPatientChange => false;

        public IExtraData<string> ExtraData { get; set; }

        public bool PropertyExists(string propertyName)
        {
            throw new NotImplementedException();
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count, Expression<Func<T, object>> sortProperty, bool ascending = true, bool searchOnSortProperty = false)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<T> Find<T>(string searchCriteria, int skip, int take, out int count)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<T> Find<T>(string searchCriteria)
        {
            throw new NotImplementedException();
        }
        #endregion

        #region Methods

        public T GetInterface<T>() where T : class
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Only IPatient is supported. Each call replaces SelectedPatient with a new empty Patient,
        /// discarding the previous patient together with its session and tests. Any other type
        /// throws NotSupportedException.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) == typeof(IPatient))
            {
                SelectedPatient = new Patient();
                return SelectedPatient as T;
            }

            throw new NotSupportedException();
        }

        public bool ShowPatientSelector()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// There is nothing to close, because the store holds only objects in memory.
        /// </summary>
        public void Disconnect()
        {
            // do nothing
        }

        public Guid GetModuleGuid(IEnumerable<MeasurementCategory> measurementCategories)
        {
            return Guid.Empty;
        }

        public void ClearCache()
        {
            // do nothing
        }
        #endregion
    }
}
