/*
 * Example: gives the stand-in hearing-care host (stubs/Himsa.Noah.Modules) a current patient and
 * user, opens the Noah adapter (023) on it as the Sessions module, which registers the module with
 * the host first, and prints what the adapter shows of the host.
 */
using System;
using System.Collections.Generic;
using DRATELIO.Database.Adapter.NoahAdapter;
using DRATELIO.Database.Adapter.NoahAdapter.Dratelio.Class;
using DRATELIO.DataManagement.Enums;
using Himsa.Noah.Modules;
using SELDAVEX.Common.DatabaseInterface;

NoahHost.CurrentUser = new User { Name = "Dr. Eva Ohr", Initials = "EO" };
NoahHost.CurrentPatient = new Patient
{
    Id = 1, Guid = Guid.NewGuid(), Number = "0815", FirstName = "Erika", LastName = "Mustermann", Gender = 2, BirthDate = new DateTime(1970, 5, 1)
};

var modules = new[] { new KeyValuePair<Guid, MeasurementCategory>(ModuleId.Audio.ToGuid(), MeasurementCategory.Audiometry) };
var database = new NOAH4ProxyService<string>(NoahId.SessionsId, modules, null).CreateDatabase("noah");

foreach (var module in NoahHost.RegisteredModules)
    Console.WriteLine($"Registered: {module.ModuleName} {module.Version} ({module.ManufacturerId}/{module.ManufacturerModuleId}), button {module.ButtonDLLPath}");
Console.WriteLine($"Connected: {database.IsConnected}");
var patient = database.SelectedPatient;
Console.WriteLine($"Patient: {patient.LastName}, {patient.FirstName} ({patient.PatientNo}), {patient.Gender}, born {patient.BirthDate:yyyy-MM-dd}");
Console.WriteLine($"Examiner: {database.SelectedExaminer.Name}");
