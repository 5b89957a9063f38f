/*
 * Exercises the adapter to the ADI host that runs inside the test process: patient search and
 * paging, storing a session with two tests, choosing a module for a set of measurement categories,
 * and writing and deleting the registration file. Each test builds its own adapter or service from
 * one module table, which maps four ids created per run to categories. The constructor empties the
 * host's patient list, so counts and searches see only the patients a test adds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml.Serialization;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.Database.Adapter.AdiAdapter.Class;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using OtoAccess.Echo.Database;
using OtoAccess.Echo.Private.Registration;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    /// <summary>
    /// Tests in this collection do not run in parallel, so clearing and filling the host's shared
    /// patient list cannot overlap between tests.
    /// </summary>
    [Collection("Host stand-ins")]
    public class Part001Tests
    {
        private static readonly Guid Impedance = Guid.NewGuid();
        private static readonly Guid Audiometry = Guid.NewGuid();
        private static readonly Guid Oae = Guid.NewGuid();
        private static readonly Guid Multiple = Guid.NewGuid();

        /// <summary>
        /// The module filed under the DRATELIO category is the one expected when the categories
        /// asked for belong to more than one module.
        /// </summary>
        private static readonly KeyValuePair<Guid, MeasurementCategory>[] Modules =
        {
            new KeyValuePair<Guid, MeasurementCategory>(Impedance, MeasurementCategory.Impedance),
            new KeyValuePair<Guid, MeasurementCategory>(Audiometry, MeasurementCategory.Audiometry),
            new KeyValuePair<Guid, MeasurementCategory>(Oae, MeasurementCategory.Oae),
            new KeyValuePair<Guid, MeasurementCategory>(Multiple, MeasurementCategory.DRATELIO),
        };

        // The stand-in ADI host keeps its patients across connections; these tests start from an empty host.
        public Part001Tests() => EchoHost.Patients.Clear();

        [Fact]
        public void AdiAdapter_FindsPatientsAndStoresASessionWithTwoTests()
        {
            var database = new AdiProxyService<string>(Guid.NewGuid().ToString(), Modules, null).CreateDatabase("adi");
            foreach (var (last, first, ssn) in new[] { ("Meyer", "Anna", "A1"), ("Maier", "Bert", "B2"), ("Schulz", "Carl", "C3"), ("Mahler", "Dora", "D4") })
                database.CreatePatient(last, first, new DateTime(1980, 1, 2), ssn).SaveSync();

            // Only Maier and Mahler contain "ma" once case is ignored, which gives a count of 2.
            // Sorted descending they are Maier, Mahler, and the one-entry page the test expects is
            // the second of them, Mahler.
            var page = database.Find<IPatient>("ma", 1, 1, out var count, p => p.LastName, ascending: false);

            Assert.Equal(2, count);
            Assert.Equal("Mahler", page.Single().LastName);
            Assert.Equal("Anna", database.SearchPatient("Meyer", "Anna", new DateTime(1980, 1, 2)).FirstName);

            var patient = database.CreatePatient("Neu", "Nina", new DateTime(2001, 3, 4), "N5");
            patient.SaveSync();
            // The session is taken from the patient after the patient is saved, so SaveSync on the
            // session stores it under that patient and LoadSessions finds it by N5.
            var session = patient.GetInstance<ISession>();
            session.Name = "Impedance";
            // Impedance alone selects the Impedance module, whose id the stored session is checked
            // against below.
            session.ModuleId = database.GetModuleGuid(new[] { MeasurementCategory.Impedance });
            session.CreateTest("Tympanogram", EarSideId.Left, StatusId.Pass, Encoding.UTF8.GetBytes("<TestData side=\"L\"/>"));
            session.CreateTest("Tympanogram", EarSideId.Right, StatusId.Refer, Encoding.UTF8.GetBytes("<TestData side=\"R\"/>"));
            session.SaveSync();

            var stored = database.LoadSessions("N5").Single();
            Assert.Equal("Nina", database.SearchPatientExact("N5").FirstName);
            Assert.Equal("Impedance", stored.Name);
            Assert.Equal(Impedance, stored.ModuleId);
            // The tests come back in the order they were created, left then right, with their data
            // bytes unchanged.
            Assert.Equal(new[] { (int)EarSideId.Left, (int)EarSideId.Right }, stored.Tests.Select(t => t.EarSideId));
            Assert.Equal("<TestData side=\"R\"/>", Encoding.UTF8.GetString(stored.Tests.Last().Data));
            Assert.NotEqual(0, stored.Id);
        }

        [Theory]
        [InlineData(new[] { MeasurementCategory.Audio }, "Audiometry")]
        [InlineData(new[] { MeasurementCategory.DPOAE, MeasurementCategory.TOAE }, "Oae")]
        [InlineData(new[] { MeasurementCategory.Impedance, MeasurementCategory.Audio }, "Multiple")]
        [InlineData(new MeasurementCategory[0], "Empty")]
        public void GetModuleGuid_PicksTheModuleOfTheCategories(MeasurementCategory[] categories, string module)
        {
            // Audio alone gives Audiometry, DPOAE with TOAE gives Oae, impedance with audio spans
            // two modules and gives Multiple, and no category at all gives Guid.Empty.
            var proxy = new AdiProxy(Guid.NewGuid().ToString(), Modules);

            // Attribute arguments must be constants, so each case names the module and its id is
            // looked up here.
            var expected = module switch { "Audiometry" => Audiometry, "Oae" => Oae, "Multiple" => Multiple, _ => Guid.Empty };
            Assert.Equal(expected, proxy.GetModuleGuid(categories));
        }

        [Fact]
        public void Registration_FileIsWrittenUnderProgramDataAndDeleted()
        {
            // The host's folder is %ProgramData%\OtoAccess\Echo\Applications; point ProgramData at a temp folder.
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", "ProgramData"));
            // A fresh id gives a path that no earlier run has written, so the service starts out
            // unregistered.
            var applicationGuid = Guid.NewGuid().ToString();
            var service = new AdiRegistrationService(applicationGuid, Modules, "-reg", "-unreg");
            Assert.False(service.IsModuleRegistered());

            // RegisterModule first checks the host's Windows services and reads the icon bitmap, both
            // Windows-only; this starts from the registration it then saves.
            new ApplicationRegistration
            {
                // The file is saved at the path derived from the application id, which is where
                // the service looks for it.
                Guid = Guid.Parse(applicationGuid),
                Modules = Modules.Select(m => new ModuleRegistration { Guid = m.Key, ModuleName = m.Value.ToString() }).ToArray(),
                Argument = "-echo"
            }.Save(ModuleRegistrationWriter.GetRegistrationFilePath(applicationGuid));

            Assert.True(service.IsModuleRegistered());
            var path = ModuleRegistrationWriter.GetRegistrationFilePath(applicationGuid);
            Assert.StartsWith(Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", "ProgramData", "OtoAccess", "Echo", "Applications"), path);
            using (var stream = File.OpenRead(path))
            {
                var written = (ApplicationRegistration)new XmlSerializer(typeof(ApplicationRegistration)).Deserialize(stream);
                Assert.Equal(Modules.Select(m => m.Key), written.Modules.Select(m => m.Guid));
                // ExecutablePath is not set in the initializer above, yet the written file carries
                // it.
                Assert.False(string.IsNullOrEmpty(written.ExecutablePath));
            }

            // Deleting by the same id makes the registration check false again.
            ModuleRegistrationWriter.DeleteRegistrationFile(applicationGuid, null);
            Assert.False(service.IsModuleRegistered());
        }
    }
}
