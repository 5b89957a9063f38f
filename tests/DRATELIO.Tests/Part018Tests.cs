/*
 * Checks the GDT and XML patient exchange. The tests parse GDT requests of versions 2.1 and 3.0
 * and fill a database patient from them, export a patient with test data to XML and import it into
 * another database, and write a GDT result file with audiometry blocks in code page 437. Every
 * database is a volatile one, and each test writes its files into its own temporary directory,
 * which Dispose removes.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.Integration.Gdt;
using DRATELIO.Integration.Xml;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part018Tests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own uniquely named
        /// directory.
        /// </summary>
        private readonly string m_directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"))).FullName;

        public void Dispose() => Directory.Delete(m_directory, true);

        private static IModuleDatabase NewDatabase() => new VolatileDatabaseService<string>(null).CreateDatabase("volatile");

        /// <summary>
        /// Builds one tone of the given ear and conduction with a single threshold at 1000,
        /// carrying the given intensity and status.
        /// </summary>
        private static Tone Tone(EarSide earSide, ConductionTypes conduction, int intensity, ToneAudiometryStatus status) => new Tone
        {
            EarSide = earSide, ConductionTypes = conduction, MeasurementType = SubMeasurementTypesEnum.HL,
            Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = intensity, Status = status } }
        };

        [Fact]
        public void GdtRequest_BirthDateFollowsTheVersion_AndUpdatesTheSelectedPatient()
        {
            // Each GDT line is a three-digit length, a four-digit field id and the content, and
            // the length counts the CR LF too: "01380006302" is 11 characters, 13 with it. The 2.1
            // record gives the birth date as ddMMyyyy (15031980).
            var gdt21 = GdtParser.GetXGdtDataFromGdtFile(new[] { "01380006302", "014921802.10", "0133000P-17", "0153101Muster", "017310315031980", "01031102" });
            // Version 3.0 writes the same birth date as yyyyMMdd (19800315); the assertions expect
            // both to give the same DateTime.
            var gdt30 = GdtParser.GetXGdtDataFromGdtFile(new[] { "01380006302", "014921803.00", "017310319800315" });

            Assert.Equal((new Version(2, 1), 6302), (gdt21.Version, gdt21.RecordType));
            Assert.Equal(new Version(3, 0), gdt30.Version);
            Assert.Equal(new DateTime(1980, 3, 15), gdt21.DateOfBirth);
            Assert.Equal(gdt21.DateOfBirth, gdt30.DateOfBirth);

            var patient = NewDatabase().SelectedPatient;
            // The last field, 3110 with "2", is expected to make the patient Female.
            patient.UpdateFromXGdt(gdt21);
            Assert.Equal(("Muster", "P-17", Gender.Female, new DateTime(1980, 3, 15)), (patient.LastName, patient.SocialSecurityNumber, patient.Gender, patient.BirthDate));
        }

        [Fact]
        public void GdtRequest_WithAnUnknownBirthDate_KeepsTheOtherPatientFields()
        {
            // An all-zero birth date is expected to give a null DateOfBirth rather than an
            // exception, with the other fields still read.
            var xGdt = GdtParser.GetXGdtDataFromGdtFile(new[] { "01380006302", "014921802.10", "0133000P-17", "0153101Muster", "017310300000000" });

            Assert.Equal((6302, "P-17", "Muster"), (xGdt.RecordType, xGdt.PatientNumber, xGdt.LastName));
            Assert.Null(xGdt.DateOfBirth);
        }

        [Theory]
        [InlineData("\r\n")]
        [InlineData("\n")]
        public void GdtRequest_LinesEndedInCrLfOrLf_AreReadAlike(string lineEnd)
        {
            // The lines are passed as one string, so the parser has to split them itself; both
            // line ends must give the same fields.
            var xGdt = GdtParser.GetXGdtDataFromGdtFile(string.Join(lineEnd, "01380006302", "014921802.10", "0153101Muster", "017310315031980"));

            Assert.Equal((6302, "Muster", (DateTime?)new DateTime(1980, 3, 15)), (xGdt.RecordType, xGdt.LastName, xGdt.DateOfBirth));
        }

        [Fact]
        public void XmlExport_IsImportedOntoTheSelectedPatientOfAnotherDatabase()
        {
            var source = NewDatabase().CreatePatient("Muster", "Erika", new DateTime(1980, 3, 15), "4711");
            var session = source.GetInstance<ISession>();
            session.ScreenerName = "Dr. Weber";
            // The function given to TestDataBuilder returns "Tone" for every input.
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(new DateTimeOffset(2024, 5, 6, 14, 5, 9, TimeSpan.Zero));
            builder.AddToneAudiometryItems(new[] { Tone(EarSide.Right, ConductionTypes.AC, 20, ToneAudiometryStatus.Heard) });
            var testData = builder.GetTestData();
            var target = Path.Combine(m_directory, "Patient.xml");

            // The exporter gets its test data through this function, here only the data built
            // above.
            Assert.True(new XmlExporter(() => new[] { testData }).Export(target, source, session));

            var database = NewDatabase();
            // ExtraData holds the loaded document; the test expects its Location to be the file
            // path.
            database.ExtraData = XmlDocument.Load(target);
            // Only the selected patient of the new database is filled from the XML root.
            database.SelectedPatient.UpdateFromXElement(((XmlDocument)database.ExtraData).Root);
            var patient = database.SelectedPatient;
            Assert.Equal(("Muster", "Erika", "4711", new DateTime(1980, 3, 15)), (patient.LastName, patient.FirstName, patient.SocialSecurityNumber, patient.BirthDate));
            Assert.Equal(target, database.ExtraData.Location);
            Assert.Equal("Dr. Weber", ((XmlDocument)database.ExtraData).Root.Element("Session").Attribute("ScreenerName").Value);
        }

        [Fact]
        public void XmlExport_BirthDateIsImportedUnchangedWhenTheCultureHasAnotherCalendar()
        {
            var culture = CultureInfo.CurrentCulture;
            // th-TH uses the Thai Buddhist calendar, so a date formatted or parsed with the
            // current culture would land in another year; the test expects the birth date
            // unchanged.
            CultureInfo.CurrentCulture = new CultureInfo("th-TH");
            try
            {
                var source = NewDatabase().CreatePatient("Muster", "Erika", new DateTime(1980, 3, 15), "4711");
                var target = Path.Combine(m_directory, "Patient.xml");

                // Uses the default exporter with no session.
                Assert.True(new XmlExporter().Export(target, source, null));

                var patient = NewDatabase().SelectedPatient;
                patient.UpdateFromXElement(XmlDocument.Load(target).Root);
                Assert.Equal(new DateTime(1980, 3, 15), patient.BirthDate);
            }
            finally
            {
                // Restores the culture so that later tests on this thread keep their own.
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GdtResult_WritesPatientFieldsAndOneBlockPerToneGroupInCodePage437()
        {
            var patient = NewDatabase().CreatePatient("Müller", "Hans", new DateTime(1950, 1, 2), "SSN-1");
            var target = Path.Combine(m_directory, "Result.gdt");
            // A version 2.1 file, with the format passed as the number of the CP437 enum value in
            // string form.
            var gdtFile = new GdtFile(XGdt.Version21, ((int)GdtFileFormatEnum.CP437).ToString());
            gdtFile.AddOrSetPatientData(patient);
            // Both tones of this call are air conduction and form one block; the second call, with
            // bone conduction, makes a second block.
            gdtFile.AddAudiometrieMeasurements(new[] { Tone(EarSide.Right, ConductionTypes.AC, 20, ToneAudiometryStatus.Heard), Tone(EarSide.Left, ConductionTypes.AC, 30, ToneAudiometryStatus.NotHeard) });
            gdtFile.AddAudiometrieMeasurements(new[] { Tone(EarSide.Right, ConductionTypes.BC, 15, ToneAudiometryStatus.Heard) });

            Assert.True(gdtFile.Save(target));

            var lines = File.ReadAllLines(target, Encoding.GetEncoding(437));
            // Substring(3) skips the length prefix; the 8411 lines carry each block's title, LL
            // for the air block and KL for the bone block.
            Assert.Equal(new[] { "8411Audiometrie LL", "8411Audiometrie KL" }, lines.Where(l => l.Substring(3, 4) == "8411").Select(l => l.Substring(3)));
            // One 8438 line is expected to list both ears of the first block, right then left,
            // each with 1000 and its intensity.
            Assert.Contains("8438(RE,LL,N,1000,20,-20),(LI,LL,T,1000,30,-20)", lines.Select(l => l.Substring(3)));
            // Reading the file back with code page 437 and parsing it checks that "Müller" and the
            // other patient fields survive the round trip.
            var xGdt = GdtParser.GetXGdtDataFromGdtFile(lines);
            Assert.Equal(("Müller", "Hans", "SSN-1", new DateTime(1950, 1, 2)), (xGdt.LastName, xGdt.FirstName, xGdt.PatientNumber, xGdt.DateOfBirth.Value));
        }
    }
}
