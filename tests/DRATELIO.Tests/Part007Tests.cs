/*
 * Checks how the OAE converter detects its data source and how it reads EroScan data.
 * GetTypeDbSource decides the source from whether the chosen file exists and whether a patient.dbf
 * sits beside it. EroscanDb reads a SQLite file that CreateEroscanFile writes through the
 * library's own table mappings. It creates patients through a PatientCreator over a volatile
 * database and leaves out a measurement whose date matches a session already stored.
 */
using System;
using System.IO;
using System.Linq;
using DBConverterOAE.Class;
using DBConverterOAE.Enums;
using DBHandlers;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Interface;
using EroscanDatabase;
using EroscanDatabase.Models;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part007Tests
    {
        /// <summary>
        /// A new temp folder for each test instance.
        /// </summary>
        private readonly string m_dir = Directory.CreateTempSubdirectory("Part007").FullName;
        /// <summary>
        /// The database in which the PatientCreator creates imported patients.
        /// </summary>
        private readonly IModuleDatabase m_target = new VolatileDatabaseService<string>(null).CreateDatabase("volatile");

        // An EroScan database as a SQLite file, written through the library's own linq2db mapping.
        private string CreateEroscanFile()
        {
            // The file keeps the .mdb name, although its content is SQLite.
            var path = Path.Combine(m_dir, "eroscan.mdb");
            // The connection is disposed when the method returns, after the path has been handed
            // back.
            using var db = new DataConnection(new DataOptions().UseSQLite($"Data Source={path}", SQLiteProvider.Microsoft));
            db.CreateTable<EroscanPatient>();
            db.Insert(new EroscanPatient { PatientNumber = "E-7", LastName = "Muster", FirstName = "Erika", Sex = "F", DateOfBirth = new DateTime(2019, 5, 1) });
            db.CreateTable<EroscanMeasurement>();
            db.CreateTable<EroscanFrequency>();
            // InsertWithInt32Identity returns the generated id, which links the frequency row
            // below to this measurement.
            var id = db.InsertWithInt32Identity(new EroscanMeasurement { PatientNumber = "E-7", Ear = "L", ProtocolName = "DP 4s", TestOutcome = 1, Notes = "ruhig", TestDate = new DateTime(2022, 3, 4, 9, 0, 0) });
            db.Insert(new EroscanFrequency { MeasurementId = id, Frequency = 2000, DistortionProduct = 2.5, NoiseFloor = -1, SignalToNoiseRatio = 3.5, SoundPressureLevel1 = 65, SoundPressureLevel2 = 55, Result = "P" });
            // A right-ear measurement whose TestDate equals the CreateDate of the stored session
            // in the reading test, so that test expects it to be left out.
            db.Insert(new EroscanMeasurement { PatientNumber = "E-7", Ear = "R", ProtocolName = "TE 64s", TestOutcome = 0, TestDate = new DateTime(2022, 1, 1) });
            return path;
        }

        // Create itself reads the WPF-bound settings manager for the other sources, so only its refusal runs here.
        [Fact]
        public void GetTypeDbSource_TellsTheSourceByTheFileAndAPatientDbfBesideIt_AndCreateRefusesAnUnknownOne()
        {
            // No file exists at this path yet.
            var file = Path.Combine(m_dir, "oae.mdb");
            Assert.Equal(TypeDbSource.Unknown, DatabaseConnectorFactory.GetTypeDbSource(file));
            // Create refuses the unknown source with an ArgumentOutOfRangeException whose message
            // starts with the missing-argument text.
            var unknown = Assert.Throws<ArgumentOutOfRangeException>(() => DatabaseConnectorFactory.Create(file, null, new PatientCreator(m_target)));
            Assert.StartsWith("A required argument is missing or empty.", unknown.Message);
            // An existing file on its own counts as an Etymotic database.
            File.WriteAllBytes(file, new byte[0]);
            Assert.Equal(TypeDbSource.EtymoticDb, DatabaseConnectorFactory.GetTypeDbSource(file));
            // A patient.dbf in the same folder makes the same file count as the legacy dBASE
            // source.
            File.WriteAllBytes(Path.Combine(m_dir, "patient.dbf"), new byte[0]);
            Assert.Equal(TypeDbSource.DratelioDb, DatabaseConnectorFactory.GetTypeDbSource(file));
        }

        [Fact]
        public void EroscanDb_ReadsPatientsAndTheirMeasurementsNotStoredYet()
        {
            // The third argument supplies the test-data name, here OAE. InstrumentGraphType.Value
            // is carried into each OAE result.
            var db = new EroscanDb(CreateEroscanFile(), "no argument", t => "OAE", new PatientCreator(m_target), InstrumentGraphType.Value);

            // Sex F maps to Female, and ImportSource names the EroScan source.
            var patient = Assert.Single(db.GetPatients());
            Assert.Equal(("E-7", "Muster", "Erika", Gender.Female, new DateTime(2019, 5, 1), "EroScan DB"),
                (patient.SocialSecurityNumber, patient.LastName, patient.FirstName, patient.Gender, patient.BirthDate, patient.ImportSource));

            // A stored session whose date equals the right-ear measurement's date.
            var stored = patient.GetInstance<ISession>();
            stored.CreateDate = new DateTime(2022, 1, 1);
            // Only the left measurement comes back, because the right one matches the stored
            // session's date.
            var session = Assert.Single(db.GetSessions("E-7", new[] { new SessionInfo(stored, "no session") }));
            // The notes are the fixed conversion line, a newline, then the measurement's own
            // notes.
            Assert.Equal((new DateTime(2022, 3, 4, 9, 0, 0), "Converted from EroScan DB\nruhig", "OAE"), (session.CreateDate, session.Notes, session.TestData.Name));
            var oae = session.TestData.Get<IOaeMeasurements>().OtoacousticEmissions.Single();
            // Ear L, protocol DP 4s and outcome 1 map to Left, DP4s, DP and Pass.
            Assert.Equal((EarSide.Left, OaeProtocolType.DP4s, OaeSimpleType.DP, MeasurementStatus.Pass, InstrumentGraphType.Value),
                (oae.EarSide, oae.ProtocolType, oae.Type, oae.Result.Value, oae.InstrumentGraphType));
            var frequency = Assert.Single(oae.Frequencies);
            // The frequency values pass through unchanged, and Result P maps to Pass.
            Assert.Equal((2000.0, 2.5, -1.0, 3.5, 65, 55, MeasurementStatus.Pass),
                (frequency.Value, frequency.DistortionProduct, frequency.NoiseFloor, frequency.SignalToNoiseRatio,
                    frequency.SoundPressureLevel1.Value, frequency.SoundPressureLevel2.Value, frequency.Status.Value));
        }
    }
}
