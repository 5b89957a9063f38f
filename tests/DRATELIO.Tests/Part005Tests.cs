/*
 * Checks three things: the IModuleDatabase rules for each database type (display name and transfer
 * support), how a patient matches a search term, and that reading the ADI patient list returns
 * every patient exactly once. A DispatchProxy fakes a database that answers only its type and its
 * read-only flag. The ADI test uses the static EchoHost patient store, which the constructor
 * clears before each test.
 */
using System;
using System.Linq;
using System.Reflection;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using OtoAccess.Echo.Database;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    /// <summary>
    /// xUnit does not run classes of the same collection in parallel, so tests that touch the
    /// static EchoHost.Patients never interleave.
    /// </summary>
    [Collection("Host stand-ins")]
    public class Part005Tests
    {
        // The stand-in ADI host keeps its patients across connections; these tests start from an empty host.
        public Part005Tests() => EchoHost.Patients.Clear();

        // An IModuleDatabase that only answers DatabaseType and IsReadOnly, for the per-type rules.
        public class TypedDatabase : DispatchProxy
        {
            /// <summary>
            /// The value that Invoke returns for the DatabaseType getter; ReadOnly below serves the
            /// IsReadOnly getter.
            /// </summary>
            public DatabaseType Type;
            public bool ReadOnly;

            /// <summary>
            /// A property read arrives here as a call to its getter method, named get_ followed by
            /// the property name. Any other member returns null.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => method.Name switch
            {
                "get_DatabaseType" => Type,
                "get_IsReadOnly" => ReadOnly,
                _ => null
            };

            /// <summary>
            /// DispatchProxy.Create builds an object that is both an IModuleDatabase and a
            /// TypedDatabase. The cast through object reaches the fields that must be set.
            /// </summary>
            public static IModuleDatabase Of(DatabaseType type, bool readOnly = false)
            {
                var database = DispatchProxy.Create<IModuleDatabase, TypedDatabase>();
                ((TypedDatabase)(object)database).Type = type;
                ((TypedDatabase)(object)database).ReadOnly = readOnly;
                return database;
            }
        }

        /// <summary>
        /// Each row gives the type, the read-only flag, and the expected name, multi-patient
        /// transfer and session transfer. A read-only Atlas loses both transfers that a writable
        /// Atlas has. NOAH supports session transfer but not multi-patient transfer.
        /// </summary>
        [Theory]
        [InlineData(DatabaseType.Volatile, false, "Volatile", false, false)]
        [InlineData(DatabaseType.Atlas, false, "Atlas", true, true)]
        [InlineData(DatabaseType.Atlas, true, "Atlas", false, false)]
        [InlineData(DatabaseType.NOAH, false, "Noah", false, true)]
        public void NameAndTransferSupport_FollowTheDatabaseType(DatabaseType type, bool readOnly, string name, bool multiPatient, bool session)
        {
            var database = TypedDatabase.Of(type, readOnly);

            Assert.Equal(name, database.GetName());
            Assert.Equal(multiPatient, database.SupportsMultiPatientTransfer());
            Assert.Equal(session, database.SupportsSessionTransfer());
        }

        [Fact]
        public void MatchesSearchTerm_ComparesTheStartOfNamesNumberAndBirthYear()
        {
            // A patient created by a volatile database built with null arguments.
            var patient = new VolatileDatabaseService<string>(null).CreateDatabase(null).GetInstance<IPatient>();
            patient.LastName = "Mustermann";
            patient.FirstName = "Erika";
            patient.SocialSecurityNumber = "0815";
            patient.BirthDate = new DateTime(1970, 5, 1);

            // Matching ignores case and compares the start of the last name, first name, number or
            // birth year.
            Assert.True(patient.MatchesSearchTerm("mus"));
            Assert.True(patient.MatchesSearchTerm("ERI"));
            Assert.True(patient.MatchesSearchTerm("0815"));
            Assert.True(patient.MatchesSearchTerm("1970"));
            // "ster" occurs inside the last name but not at its start, so it does not match. An
            // empty term matches nothing.
            Assert.False(patient.MatchesSearchTerm("ster"));
            Assert.False(patient.MatchesSearchTerm(""));
        }

        [Fact]
        public void GetPatientListAsync_ReadsEveryPatientOnceAcrossPages()
        {
            // A new GUID as the first argument gives each run its own name. The loop then saves
            // 250 patients with distinct numbers.
            var database = new AdiProxyService<string>(Guid.NewGuid().ToString(), null, null).CreateDatabase(null);
            for (var i = 0; i < 250; i++)
                database.CreatePatient("Patient", "No" + i, null, i.ToString()).SaveSync();

            // .Result blocks until the asynchronous read has finished.
            var patients = database.GetPatientListAsync().Result;

            Assert.Equal(250, patients.Count());
            // Distinct ids show that no patient is returned twice across pages.
            Assert.Equal(250, patients.Select(p => p.Id).Distinct().Count());
        }
    }
}
