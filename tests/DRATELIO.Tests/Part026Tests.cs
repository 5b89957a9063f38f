using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.Database.Adapter.NoahAdapter;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.Database.Noah;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using Himsa.Noah.Modules;
using OtoAccess.Echo.Database;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    // The Sessions program's App is WPF and cannot load here: its database services are created as App
    // creates them, the first whose criterion holds for the start arguments opens the database, as 015's
    // ModuleApplication picks it, and the database gets 005's checks that the main window's view models make.
    // App's third service (volatile, with integration) comes after these two and its integration settings
    // need WPF printing types, so it is left out.
    // The stand-in hosts keep their state in static members, so the tests that use them run one after another.
    [Collection("Host stand-ins")]
    public class Part026Tests
    {
        private static IEnumerable<KeyValuePair<Guid, MeasurementCategory>> NoahModules => new[]
        {
            new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Audio.ToGuid(), MeasurementCategory.Audiometry),
            new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Tymp.ToGuid(), MeasurementCategory.Impedance),
            new KeyValuePair<Guid, MeasurementCategory>(ModuleId.OAE.ToGuid(), MeasurementCategory.Oae)
        };

        private static IEnumerable<KeyValuePair<Guid, MeasurementCategory>> AdiModules => new[]
        {
            new KeyValuePair<Guid, MeasurementCategory>(new Guid("60518E9E-A823-4AB5-91AC-11879AFC140B"), MeasurementCategory.Impedance),
            new KeyValuePair<Guid, MeasurementCategory>(new Guid("AA2B7A1F-06E1-4CBB-B547-708A920AF16D"), MeasurementCategory.Audiometry),
            new KeyValuePair<Guid, MeasurementCategory>(new Guid("0E72DEFC-986F-46AD-85F3-F6DF2736477F"), MeasurementCategory.DRATELIO)
        };

        private static IModuleDatabase Start(params string[] args)
        {
            var databaseServices = new List<IDatabaseService<IEnumerable<string>>>
            {
                new NOAH4ProxyService<IEnumerable<string>>(NoahId.SessionsId, NoahModules, a => !a.Any()),
                new AdiProxyService<IEnumerable<string>>("C5980B99-45CC-4857-982F-9F643FBCD8AB", AdiModules, a => a.Contains("-echo"))
            };
            return databaseServices.First(s => s.CreateCriterion(args)).CreateDatabase(args);
        }

        // The hearing-care host starts its module without an argument.
        [Fact]
        public async Task NoArgument_OpensTheHearingCareHostsPatientAsItsDatabase()
        {
            NoahHost.CurrentUser = new User { Name = "Dr. Eva Ohr", Initials = "EO" };
            NoahHost.CurrentPatient = new Himsa.Noah.Modules.Patient { Id = 8, Guid = Guid.NewGuid(), Number = "P-0008", FirstName = "Erika", LastName = "Muster", BirthDate = new DateTime(1975, 1, 2) };

            var database = Start();

            Assert.True(database.SupportsSessionTransfer());
            Assert.False(database.SupportsMultiPatientTransfer());
            Assert.Equal("Noah", database.GetName());
            Assert.Equal(DatabaseType.Noah2180, database.DatabaseType);
            var (patient, _, _) = await database.LoadSessionsAsync(database.SelectedPatient);
            Assert.Equal("Erika", patient.FirstName);
        }

        // The ADI host starts the program with the argument of its registration file.
        [Fact]
        public async Task Echo_ShowsTheAdiHostsSelectedPatientWithItsSessions()
        {
            EchoHost.Patients.Clear();
            var other = new AdiProxyService<string>(Guid.NewGuid().ToString(), AdiModules, null).CreateDatabase(null);
            var stored = other.CreatePatient("Muster", "Erika", new DateTime(1975, 1, 2), "0815");
            stored.SaveSync();
            var session = stored.GetInstance<ISession>();
            session.Name = "Audiogram";
            session.ModuleId = other.GetModuleGuid(new[] { MeasurementCategory.Audiometry });
            session.CreateTest("Audiogram", EarSideId.Both, StatusId.Pass, Encoding.UTF8.GetBytes("<TestData/>"));
            session.SaveSync();
            other.Disconnect();
            EchoHost.SelectedPatient = stored;

            var database = Start("-echo");

            Assert.False(database.SupportsSessionTransfer());
            Assert.False(database.SupportsMultiPatientTransfer());
            var (patient, sessions, _) = await database.LoadSessionsAsync(database.SelectedPatient);
            Assert.Equal("0815", patient?.SocialSecurityNumber);
            Assert.Equal("Audiogram", sessions.Single().Name);
        }
    }
}
