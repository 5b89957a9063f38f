// Stand-in for the ADI clinic database host's database server, which outlives the applications
// that connect to it: it keeps the stored patients with their sessions and tests and the patient
// selected in the host in memory for every connection. A test or an example selects the patient here.
namespace OtoAccess.Echo.Database
{
    using System.Collections.Generic;
    using SELDAVEX.Common.DatabaseInterface;

    public static class EchoHost
    {
        private static int m_lastId;

        public static List<EchoPatient> Patients { get; } = new List<EchoPatient>();

        /// <summary>The patient selected in the host, which every connection shows.</summary>
        public static IPatient SelectedPatient { get; set; }

        internal static int NextId() => ++m_lastId;
    }
}
