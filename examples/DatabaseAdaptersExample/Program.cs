/*
 * Example: opens the in-memory database (035) and the ADI adapter (001) on the stand-in host from
 * stubs/OtoAccess.Echo, stores a patient with a session of two tests in each through 005's
 * extensions, and prints what each database gives back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using SELDAVEX.Common.DatabaseInterface;

var modules = new[] { new KeyValuePair<Guid, MeasurementCategory>(Guid.NewGuid(), MeasurementCategory.Impedance) };
var databases = new IDatabaseService<string>[]
{
    new VolatileDatabaseService<string>(null),
    new AdiProxyService<string>(Guid.NewGuid().ToString(), modules, null)
};

foreach (var database in databases.Select(service => service.CreateDatabase("example")))
{
    var patient = database.CreatePatient("Mustermann", "Erika", new DateTime(1970, 5, 1), "0815");
    if (database.IsPersistent)
        patient.SaveSync();

    var session = patient.GetInstance<ISession>();
    session.Name = "Impedance";
    session.ModuleId = database.GetModuleGuid(new[] { MeasurementCategory.Impedance });
    session.CreateTest("Tympanogram", EarSideId.Left, StatusId.Pass, Encoding.UTF8.GetBytes("<TestData side=\"L\"/>"));
    session.CreateTest("Tympanogram", EarSideId.Right, StatusId.Pass, Encoding.UTF8.GetBytes("<TestData side=\"R\"/>"));
    if (database.IsPersistent)
        session.SaveSync();

    var stored = database.IsPersistent ? database.LoadSessions("0815").Single() : database.SelectedSession;
    Console.WriteLine($"{database.GetName()}: {stored.Patient.GetName()}, session '{stored.Name}'");
    foreach (var test in stored.Tests)
        Console.WriteLine($"  {test.Name} {(EarSideId)test.EarSideId}: {Encoding.UTF8.GetString(test.Data)}");
}
