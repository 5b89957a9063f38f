/*
 * Checks the in-memory database adapter: each new patient becomes the selected patient and clears
 * the selected session, a session obtained through GetInstance becomes the selected session, and
 * tests added to that session keep their order, ear side, status, payload and public data. A
 * second test shows that the service returns a database only when the predicate passed to its
 * constructor accepts the argument.
 */
using System.Linq;
using System.Text;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Class;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part035Tests
    {
        [Fact]
        public void VolatileDatabase_HoldsCurrentPatientAndLatestSessionWithItsTests()
        {
            var database = new VolatileDatabaseService<string>(null).CreateDatabase("volatile");

            var first = database.CreatePatient("Beispiel", "Erika", null, "1111");
            // Opening a session for the first patient lets the following asserts show that
            // creating a second patient moves the selection away from both the first patient and
            // that session.
            first.GetInstance<ISession>();
            var patient = database.CreatePatient("Muster", "Max", null, "1234");
            Assert.Same(patient, database.SelectedPatient);
            Assert.Null(database.SelectedSession);

            // There are two GetInstance calls here, yet Sessions.Single() passes below, so a
            // repeated call must return the existing session rather than add a new one.
            patient.GetInstance<ISession>();
            var session = patient.GetInstance<ISession>();
            session.CreateTest("Tympanogram", EarSideId.Left, StatusId.Pass, Encoding.UTF8.GetBytes("<TestData L/>"));
            // Only this test receives public data, and the Last() checks below read it back.
            session.CreateTest("Reflex", EarSideId.Right, StatusId.Refer, Encoding.UTF8.GetBytes("<TestData R/>"), "public");

            Assert.Equal("1234", database.SelectedPatient.SocialSecurityNumber);
            Assert.Equal("Muster, Max", database.SelectedPatient.GetName());
            Assert.Same(session, database.SelectedSession);
            Assert.Same(session, patient.Sessions.Single());
            Assert.Equal(new[] { "Tympanogram", "Reflex" }, session.Tests.Select(t => t.Name));
            // The enum values are cast to int because the test records expose the ear side and
            // status as integers.
            Assert.Equal(new[] { (int)EarSideId.Left, (int)EarSideId.Right }, session.Tests.Select(t => t.EarSideId));
            Assert.Equal(new[] { (int)StatusId.Pass, (int)StatusId.Refer }, session.Tests.Select(t => t.StatusId));
            Assert.Equal("<TestData R/>", Encoding.UTF8.GetString(session.Tests.Last().Data));
            Assert.Equal("public", session.Tests.Last().PublicData);
            Assert.True(CommonDbExtensions.IsSessionValid(session));
        }

        [Fact]
        public void VolatileDatabaseService_CreatesOnlyWhenTheCriterionHolds()
        {
            var service = new VolatileDatabaseService<string>(arg => arg == "volatile");

            // "noah" fails the predicate, so no database is built, while the async path still
            // yields one for "volatile".
            Assert.Null(service.CreateDatabase("noah"));
            Assert.NotNull(service.CreateDatabaseAsync("volatile").Result);
        }
    }
}
