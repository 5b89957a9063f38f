// Stand-in for the ADI clinic database host's SDK: a session record of a patient with its tests.
// Save stores it with its patient and numbers the session and its tests.
namespace OtoAccess.Echo.Database
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using SELDAVEX.Common.DatabaseInterface;

    public class EchoSession : PropertyBag, ISession
    {
        private readonly EchoPatient m_patient;

        private readonly List<EchoTest> m_tests = new List<EchoTest>();

        internal EchoSession(EchoPatient patient)
        {
            m_patient = patient;
            Protocol = new EchoProtocol();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public int Id { get; private set; }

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

        public IExaminer Examiner => null;

        public IPatient Patient => m_patient;

        public IEnumerable<ITest> Tests => m_tests;

        public void Save(bool isLogging = true)
        {
            m_patient.Store(this);
            if (Id == 0)
                Id = m_patient.Database.NextId();
            foreach (var test in m_tests)
                test.Number(m_patient.Database);
        }

        public void Delete() => m_patient.Remove(this);

        /// <summary>A new test, added to this session.</summary>
        public T GetInstance<T>() where T : class
        {
            if (typeof(T) != typeof(ITest))
                return null;
            var test = new EchoTest(this);
            m_tests.Add(test);
            return test as T;
        }
    }
}
