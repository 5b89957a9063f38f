/*
 * Exports a session to a GDT file and reads it back, reads GDT requests written by hand, and
 * round-trips a session through the XML exporter and importer. It also covers the lookup of import
 * files by name and extension. Each test runs in its own temporary directory, which is deleted
 * afterwards, and all tests share one patient and one session.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.FileIntegration;
using DRATELIO.Common.TestData.FileIntegration.Enums;
using DRATELIO.Common.TestData.FileIntegration.Exceptions;
using DRATELIO.Common.TestData.FileIntegration.Export;
using DRATELIO.Common.TestData.FileIntegration.Import;
using DRATELIO.Common.TestData.FileIntegration.Models;
using DRATELIO.Common.TestData.Interface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part030Tests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance of the class for each test, so every test gets a fresh
        /// folder under the temp path named by a new GUID, and Dispose removes it with all its
        /// files.
        /// </summary>
        private readonly string m_directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"))).FullName;

        /// <summary>
        /// Static and read-only, so every test exports and compares against the same patient
        /// values.
        /// </summary>
        private static readonly IntegrationPatient Patient = new IntegrationPatient("4711", "Muster", "Erika", new DateTime(1980, 3, 15));

        /// <summary>
        /// The offset is zero, so the creation time is the same in every time zone and the exported
        /// date line does not depend on the machine.
        /// </summary>
        private static readonly IntegrationSession Session = new IntegrationSession("Dr. Weber", "notes", new DateTimeOffset(2024, 5, 6, 14, 5, 9, TimeSpan.Zero));

        public void Dispose() => Directory.Delete(m_directory, true);

        [Fact]
        public void GdtSessionExport_Version30_IsImportedBack()
        {
            // The file sits inside the test's own directory, so Dispose removes it.
            var target = Path.Combine(m_directory, "result.gdt");
            var exporter = new GdtSessionExporter(new Version(3, 0), null, "ACME", "Sessions", "1.2.3", "AUDI00", null,
                builder => builder.AddData("TestIdent", "DRATELIO"));

            // Export reports success as a bool, so a failed write fails the test here, before the
            // file is read.
            Assert.True(exporter.Export(target, Patient, Session));

            // Each expected line below is a whole GDT line: a three-digit length, then the field,
            // then its content. The length counts a two-character line end, so the 15 characters
            // of the birth-date line are announced as 017.
            var lines = File.ReadAllLines(target);
            Assert.Contains("014921803.00", lines);
            // Version 3.0 writes the birth date year first, 19800315, while the 2.10 request in
            // the next test writes it day first.
            Assert.Contains("017310319800315", lines);
            Assert.Contains("017620020240506", lines);
            // This line comes from the builder callback passed to the exporter, which adds
            // DRATELIO as an extra data line.
            Assert.Contains("0178410DRATELIO", lines);

            // Reading back also proves that the importer recognises version 3.0 from the version
            // line the exporter wrote.
            var imported = new GdtPatientImporter(true).ImportFromFile(target);
            Assert.Equal(new Version(3, 0), imported.Version);
            Assert.Equal(6310, imported.RecordType);
            // The exporter writes record type 6310, which the importer does not count as a
            // new-examination request. The 6302 request in the next test does count.
            Assert.False(imported.IsRecordTypeNewExamination());
            var patient = imported.ToPatient();
            Assert.Equal(("4711", "Muster", "Erika", new DateTime(1980, 3, 15)), (patient.Id, patient.LastName, patient.FirstName, patient.DateOfBirth.Value));
        }

        [Fact]
        public void GdtRequest_Version21_ReadsDayFirstBirthDateAndSex()
        {
            // The request has no first name line, yet HasSufficientPatientInformation still
            // returns true for it.
            var request = string.Join(Environment.NewLine, "01380006302", "014921802.10", "0133000P-17", "0153101Muster", "017310315031980", "01031102");

            // This is the only test that builds the importer without the boolean argument.
            var gdtFile = new GdtPatientImporter().ImportFromContent(request);

            Assert.True(gdtFile.IsRecordTypeNewExamination());
            Assert.True(gdtFile.HasSufficientPatientInformation());
            var patient = gdtFile.ToPatient();
            // The birth-date line ends in 15031980, which is read day first as 15 March 1980.
            Assert.Equal(new DateTime(1980, 3, 15), patient.DateOfBirth);
            // The last line of the request is the one read as the patient's sex.
            Assert.Equal(IntegrationSex.Female, patient.Sex);
            Assert.Equal("P-17", patient.Id);
        }

        [Theory]
        [InlineData("\r\n")]
        [InlineData("\n")]
        public void GdtRequest_LinesEndedInCrLfOrLf_AreReadAlike(string lineEnd)
        {
            // string.Join puts the line end only between lines, so the last line has no terminator
            // in either case.
            var request = string.Join(lineEnd, "01380006302", "014921802.10", "0153101Muster", "017310315031980");

            var gdtFile = new GdtPatientImporter(true).ImportFromContent(request);

            // If one kind of line end were left on the content, the record type or the last name
            // would no longer parse to the same values.
            Assert.Equal((6302, "Muster", (DateTime?)new DateTime(1980, 3, 15)), (gdtFile.RecordType, gdtFile.LastName, gdtFile.DateOfBirth));
        }

        [Fact]
        public void XmlSessionExport_IsImportedBackAsPatient()
        {
            var target = Path.Combine(m_directory, "session.xml");
            // The name callback ignores its argument, so the record is always named Tone.
            var builder = new TestDataBuilder(_ => "Tone");
            // The record's creation time is taken from the shared session.
            builder.Initialize<IAudiometryMeasurements>(Session.Created);
            builder.AddToneAudiometryItems(new[] { new Tone { EarSide = EarSide.Right, Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = 20 } } } });
            var testData = builder.GetTestData();

            // The exporter gets a factory rather than a list, so it asks for the records when
            // Export runs.
            new XmlSessionExporter(() => new[] { testData }).Export(target, Patient, Session);

            var patient = new XmlPatientImporter().ImportFromFile(target);
            Assert.Equal(("4711", "Muster", "Erika", new DateTime(1980, 3, 15)), (patient.Id, patient.LastName, patient.FirstName, patient.DateOfBirth.Value));
            // The session data is not exposed by the patient importer, so it is read from the raw
            // XML.
            var session = XDocument.Load(target).Root.Element("Session");
            Assert.Equal("Dr. Weber", session.Attribute("ScreenerName").Value);
            Assert.Equal("notes", session.Element("Notes").Value);
            // Assert.Single with a predicate needs exactly one child besides Notes; here that
            // child is the one exported record.
            Assert.Single(session.Elements(), e => e.Name != "Notes");
        }

        [Fact]
        public void ImportFilePaths_SelectAllOrOneFileOfTheExtension()
        {
            // The files are left empty because only their names and extensions matter to the
            // provider.
            foreach (var name in new[] { "a.gdt", "b.gdt", "c.xml" })
            {
                File.WriteAllText(Path.Combine(m_directory, name), string.Empty);
            }

            // The file system does not promise an order when it lists files, so the names are
            // sorted before they are compared. The name "*" selects every file with the extension.
            Assert.Equal(new[] { "a.gdt", "b.gdt" }, ImportFilePathProvider.GetImportFilePaths(m_directory, "*", ".gdt").Select(Path.GetFileName).OrderBy(n => n));
            Assert.Equal(new[] { "c.xml" }, ImportFilePathProvider.GetImportFilePaths(m_directory, "c", ".xml").Select(Path.GetFileName));
            // A name with no matching file gives an empty result, not an exception.
            Assert.Empty(ImportFilePathProvider.GetImportFilePaths(m_directory, "d", ".xml"));

            var missing = Path.Combine(m_directory, "missing");
            // Only a missing directory throws. The exception's FileName joins the directory, the
            // name and the extension into a path that does not exist.
            var exception = Assert.Throws<FileAccessException>(() => ImportFilePathProvider.GetImportFilePaths(missing, "a", ".gdt"));
            Assert.Equal(Path.Combine(missing, "a.gdt"), exception.FileName);
        }
    }
}
