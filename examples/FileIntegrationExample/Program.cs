/*
 * Example: writes a GDT result file and an XML session file for one patient with 030's exporters
 * into a folder (the first argument, else a new temporary folder), reads both back with 030's
 * importers and prints the files and the patient each one gives back.
 */
using System;
using System.IO;
using DRATELIO.Common.TestData.FileIntegration;
using DRATELIO.Common.TestData.FileIntegration.Export;
using DRATELIO.Common.TestData.FileIntegration.Import;
using DRATELIO.Common.TestData.FileIntegration.Models;

var directory = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "DRATELIO", Guid.NewGuid().ToString("N"));
Directory.CreateDirectory(directory);

var patient = new IntegrationPatient("0815", "Mustermann", "Erika", new DateTime(1970, 5, 1));
var session = new IntegrationSession("Dr. Weber", "Screening after referral", DateTimeOffset.Now);

new GdtSessionExporter(null, null, "DRATELIO", "Sessions", "1.0.0", "AUDI00", null, null)
    .Export(Path.Combine(directory, "Patient.gdt"), patient, session);
new XmlSessionExporter(() => Array.Empty<DRATELIO.Common.TestData.Interface.ITestData>())
    .Export(Path.Combine(directory, "Patient.xml"), patient, session);

foreach (var file in ImportFilePathProvider.GetImportFilePaths(directory, "Patient", ".gdt"))
{
    Console.WriteLine($"{file}:{Environment.NewLine}{File.ReadAllText(file)}");
    var imported = new GdtPatientImporter(true).ImportFromFile(file).ToPatient();
    Console.WriteLine($"GDT import: {imported.LastName}, {imported.FirstName}, {imported.DateOfBirth:yyyy-MM-dd}, {imported.Id}");
}

foreach (var file in ImportFilePathProvider.GetImportFilePaths(directory, "Patient", ".xml"))
{
    Console.WriteLine($"{file}:{Environment.NewLine}{File.ReadAllText(file)}");
    var imported = new XmlPatientImporter().ImportFromFile(file);
    Console.WriteLine($"XML import: {imported.LastName}, {imported.FirstName}, {imported.DateOfBirth:yyyy-MM-dd}, {imported.Id}");
}
