/*
 * Holds one measurement session in memory. At construction it records its owning patient and the
 * current user name, and it collects tests in a private list. Tests are added only by asking the
 * session for an ITest instance, and Tests exposes that same list in creation order. Save throws,
 * so session data lives only as long as the object does.
 */
using SELDAVEX.Common.DatabaseInterface;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.Database.Adapter.VolatileAdapter
{
    public class Session :
        ISession
    {
        #region Fields

        /// <summary>
        /// Grows only through GetInstance&lt;ITest&gt;, and nothing here removes entries, so tests
        /// accumulate for the whole life of the session.
        /// </summary>
        private readonly List<ITest> m_tests = new List<ITest>();
        #endregion

        #region Constructor

        /// <summary>
        /// Internal, so sessions come from Patient.GetInstance&lt;ISession&gt;; ScreenerName
        /// defaults to the user running the process but can still be overwritten.
        /// </summary>
        internal Session(IPatient patient)
        {
            Patient = patient;
            ScreenerName = Environment.UserName;
        }
        #endregion

        #region ISession

        public IEnumerable<string> PropertyNames => throw new NotImplementedException();

        public object this[string propertyName]
        {
            get => throw new NotImplementedException();
            set => throw new NotImplementedException();
        }

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        public int Id { get; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Report { get; set; }

        public string ReportPath { get; set; }

        public string Facility { get; set; }

        public string ScreenerName { get; set; }

        public string Image { get; set; }

        public int MajorVersion { get; set; }

        public int MinorVersion { get; set; }

        public Guid ModuleId { get; set; }

        public byte[] MetaData { get; set; }

        public Guid ApplicationId { get; set; }

        public DateTime CreateDate { get; set; }

        public DateTime UpdateDate { get; set; }

        public IProtocol Protocol { get; set; }

        public IExaminer Examiner { get; }

        public IPatient Patient { get; }

        /// <summary>
        /// Returns the live list rather than a snapshot, so an enumerable obtained earlier also
        /// shows tests added later.
        /// </summary>
        public IEnumerable<ITest> Tests => m_tests;

        public bool PropertyExists(string propertyName)
        {
            throw new NotImplementedException();
        }

        public Type GetPropertyType(string propertyName)
        {
            throw new NotImplementedException();
        }

        public void Save(bool isLogging = true)
        {
            throw new NotSupportedException();
        }

        public void Delete()
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Each ITest request appends a new Test bound to this session and returns it;
        /// LastOrDefault picks that just-added item. Any other type throws NotSupportedException.
        /// </summary>
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) == typeof(ITest))
            {
                m_tests.Add(new Test(this));
                return m_tests.LastOrDefault() as T;
            }

            throw new NotSupportedException();
        }
        #endregion
    }
}
