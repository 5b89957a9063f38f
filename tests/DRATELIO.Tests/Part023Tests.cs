/*
 * Tests the host adapter against the host module types. It covers module registration, the patient
 * and examiner a newly opened database shows, the patient's property lookup, and reading host
 * actions back as a session with its tests. The constructor resets the shared host state before
 * each test by clearing the registered modules and setting a current user and patient.
 * OpenDatabase then builds a proxy service for the sessions module with the audiometry and
 * impedance module map and opens a database from it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.NoahAdapter;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.Database.Noah;
using DRATELIO.Database.Xml.Noah.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using Himsa.Noah.Modules;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;
using NoahDataType = DRATELIO.Database.Xml.Noah.Enums.DataType;

namespace DRATELIO.Tests
{
    // The stand-in host keeps its state in static members, so these tests run one after another.
    [Collection("Host stand-ins")]
    public class Part023Tests
    {
        /// <summary>
        /// Maps each host module GUID to the category its data is read as: audio to audiometry,
        /// tymp to impedance.
        /// </summary>
        private static readonly KeyValuePair<Guid, MeasurementCategory>[] Modules =
        {
            new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Audio.ToGuid(), MeasurementCategory.Audiometry),
            new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Tymp.ToGuid(), MeasurementCategory.Impedance)
        };

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every test. Each test
        /// therefore starts with no registered modules and the same patient.
        /// </summary>
        public Part023Tests()
        {
            NoahHost.RegisteredModules.Clear();
            NoahHost.CurrentUser = new User { Name = "Dr. Eva Ohr", Initials = "EO" };
            NoahHost.CurrentPatient = new Himsa.Noah.Modules.Patient
            {
                Id = 7, Guid = Guid.NewGuid(), Number = "P-0007", FirstName = "Max", LastName = "Muster", Gender = 1,
                BirthDate = new DateTime(1970, 5, 6), SSNumber = "123-45"
            };
        }

        private static IModuleDatabase OpenDatabase() =>
            new NOAH4ProxyService<string>(NoahId.SessionsId, Modules, null).CreateDatabase("noah");

        [Fact]
        public void Registration_RegistersTheModuleWithItsLogoAndUnregistersIt()
        {
            NoahRegistration.RegisterModule(NoahId.SessionsId, "DRATELIO Sessions", "1.2.3");

            var module = NoahHost.RegisteredModules.Single();
            // The registration is expected to add fixed manufacturer ids 31 and 100 next to the
            // given name and version.
            Assert.Equal(("DRATELIO Sessions", "1.2.3", 31, 100), (module.ModuleName, module.Version, module.ManufacturerId, module.ManufacturerModuleId));
            // The executable path is the running entry assembly's location, and the button DLL
            // path is expected to be the logo executable.
            Assert.Equal((Assembly.GetEntryAssembly().Location, Logo.ExePath), (module.ExePath, module.ButtonDLLPath));

            NoahRegistration.UnRegisterModule(NoahId.SessionsId);
            Assert.Empty(NoahHost.RegisteredModules);
        }

        [Fact]
        public void OpenDatabase_ShowsTheHostsCurrentPatientAndUser()
        {
            var database = OpenDatabase();

            Assert.True(database.IsConnected);
            var patient = database.SelectedPatient;
            // Host gender 1 is expected to come out as Gender.Male, and the host Id 7 as the
            // patient Id.
            Assert.Equal(("Max", "Muster", "P-0007", "123-45", Gender.Male, new DateTime(1970, 5, 6), 7),
                (patient.FirstName, patient.LastName, patient.PatientNo, patient.SocialSecurityNumber, patient.Gender, patient.BirthDate, patient.Id));
            Assert.Equal(NoahHost.CurrentPatient.Guid, patient.UniqueId);
            Assert.Equal("Dr. Eva Ohr", database.SelectedExaminer.Name);
            // Find with a null filter is expected to return exactly the selected patient instance,
            // with Assert.Same checking identity.
            Assert.Same(patient, database.Find<IPatient>(null).Single());
        }

        [Fact]
        public void Patient_ShowsNoSalutationAsOccupation()
        {
            // This is set after the constructor, so only this test sees a salutation.
            NoahHost.CurrentPatient.Salutation = "Mr.";

            var patient = OpenDatabase().SelectedPatient;

            Assert.Equal("Mr.", patient.Salutation);
            // Occupation is expected to stay empty rather than take the salutation.
            Assert.Equal("", patient.Occupation);
        }

        [Fact]
        public void Patient_EveryListedPropertyNameCanBeRead()
        {
            var patient = OpenDatabase().SelectedPatient;

            // Each listed name must exist and read as a bool. The name is passed as the failure
            // message, so a failing property is named in the output.
            Assert.All(patient.PropertyNames, name => Assert.True(patient.PropertyExists(name) && patient[name] is bool, name));
        }

        // Saving goes through the session notes, which 005 turns into RTF with WPF's FlowDocument, so it
        // cannot run here; the host is given the actions that a save writes, and the adapter reads them.
        [Fact]
        public void StoredActions_AreFoundAgainAsASessionWithItsTests()
        {
            var database = OpenDatabase();
            var group = new DateTime(2024, 2, 3, 10, 20, 30);
            var audiogram = Part024Tests.ToneAudiogram().ToBytes();
            var (right, left) = Part024Tests.TympanogramWithReflexes().SplitRightLeft();
            // A module connected under the sessions id gives access to the current session's
            // action list, where the actions are placed.
            var module = new ModuleAPI();
            module.Connect(NoahId.SessionsId, null);
            // Builds one action with the shared group time, a description, a data-type code and
            // format, and the raw private data.
            void Store(NoahDataType code, short format, string name, byte[] privateData)
            {
                var action = new Himsa.Noah.Modules.Action { ActionGroup = group, Description = name, DataType = new DataType { Code = (short)code, Format = format } };
                action.SetPrivateData(privateData);
                module.CurrentSession.Actions.Add(action);
            }
            Store(NoahDataType.dtc_JournalEntry, 0, "Notes", Encoding.UTF8.GetBytes("Patient was tired"));
            // Audiogram and impedance use format 500, while the notes use format 0 with plain
            // UTF-8 text.
            Store(NoahDataType.dtc_Audiogram, 500, "Audiogram", audiogram);
            // Impedance is stored as two actions, one per ear, taken from SplitRightLeft of the
            // combined record.
            Store(NoahDataType.dtc_Impedance_R, 500, "Impedance", right.ToBytes());
            Store(NoahDataType.dtc_Impedance_L, 500, "Impedance", left.ToBytes());

            // The session is found by a creation time equal to the shared action group time, which
            // is what joins these actions into one session.
            var found = database.SelectedPatient.Sessions.First(s => s.CreateDate == group);

            // The journal entry is expected to become the session description rather than a test.
            Assert.Equal("Patient was tired", found.Description);
            // The three measurement actions are expected as tests in the order they were stored:
            // the audiogram for both ears, then each impedance for its own ear.
            Assert.Equal(new[] { ("Audiogram", EarSideId.Both), ("Impedance", EarSideId.Right), ("Impedance", EarSideId.Left) },
                found.Tests.Select(t => (t.Name, (EarSideId)t.EarSideId)));
            // The audiogram bytes are expected to come back unchanged.
            Assert.Equal(audiogram, found.Tests.First().Data);
            // The right-ear impedance test is expected to decode to one tympanogram with that
            // ear's -20 pressure.
            Assert.Equal(-20, TestDataFactory.GetFromBytes(found.Tests.ElementAt(1).Data).Get<IImpedanceMeasurements>().Tympanograms.Single().Pressure);
        }
    }
}
