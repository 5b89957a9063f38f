/*
 * Checks the ERO-SCAN import against real files. A SQLite file written through the
 * EtymoticDatabase models is read by EtymoticDb, and a dBase table with its memo file, written
 * byte by byte, is read by DbaseDbHandler. The Etymotic tests share two helpers:
 * CreateEtymoticFile writes three patients, three measurements and two frequency rows, and Open
 * wraps that file in an EtymoticDb whose target patients come from a Creator backed by a volatile
 * database. GetSessions is checked against a session already stored for the patient, so one of the
 * two measurements of P-1 must be left out.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using DBHandlers;
using DBHandlers.Interfaces;
using DRATELIO.Data.TestDataLib.Enums;
using DRATELIO.Data.TestDataLib.Interface;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Interface;
using DRATELIO.ViewModelsLib.Interface;
using EtymoticDatabase;
using EtymoticDatabase.Models;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.DataProvider.SQLite;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part011Tests
    {
        // EtymoticDb only checks that a dialog service is given.
        public class NoDialogs : DispatchProxy
        {
            /// <summary>
            /// Every call on the proxied interface returns null and does nothing else.
            /// </summary>
            protected override object Invoke(MethodInfo method, object[] args) => null;
        }

        // Creates the target patients the way the converter's PatientCreator does for a non-Noah database.
        private class Creator : IPatientCreator
        {
            /// <summary>
            /// Each Creator has one volatile database, so sessions made from its patients, as in
            /// the GetSessions test, live in the same store.
            /// </summary>
            public readonly IModuleDatabase Database = new VolatileDatabaseService<string>(null).CreateDatabase("volatile");

            /// <summary>
            /// The alternate id is dropped here, so the PatientNo "ALT-1" that the first test
            /// expects has to be set by EtymoticDb itself.
            /// </summary>
            public IPatient Create(string patientId, string alternateId) => Create(patientId);

            public IPatient Create(string patientId)
            {
                var patient = Database.GetInstance<IPatient>();
                patient.SocialSecurityNumber = patientId;
                return patient;
            }
        }

        // An Etymotic database as a SQLite file, written through 011's own linq2db mapping.
        private static string CreateEtymoticFile()
        {
            // A new temporary subdirectory per call keeps tests from sharing a file; the .mdb name
            // is kept although the content is SQLite.
            var path = Path.Combine(Directory.CreateTempSubdirectory("Part011").FullName, "eroscan.mdb");
            // The using declaration closes the connection when the method returns, before
            // EtymoticDb opens the same path.
            using var db = new DataConnection(new DataOptions().UseSQLite($"Data Source={path}", SQLiteProvider.Microsoft));
            db.CreateTable<EtymoticPatient>();
            db.CreateTable<EtymoticMeasurement>();
            db.CreateTable<EtymoticFrequency>();
            db.Insert(new EtymoticPatient { PatientId = "P-1", AlternatePatientId = "ALT-1", LastName = "Muster", FirstName = "Erika", Sex = "F", MotherFirstName = "Anna", MotherLastName = "Muster", DateOfBirth = new DateTime(2019, 5, 1) });
            db.Insert(new EtymoticPatient { PatientId = "P-2", LastName = "Beispiel", Sex = "m" });
            // This third row has no PatientId, and the first test expects "3" as its converted
            // SocialSecurityNumber.
            db.Insert(new EtymoticPatient { LastName = "Ohne" });
            // Only this measurement's identity is kept, so that frequency rows can point at it.
            var dp = db.InsertWithInt32Identity(new EtymoticMeasurement { PatientOid = "P-1", EarSide = "R", ProtocolName = "DP*2s", Result = 1, Description = "ruhig", TestDate = new DateTime(2020, 1, 2, 10, 0, 0) });
            // Its TestDate equals the CreateDate of the session that the GetSessions test stores
            // for P-1, so that test expects this measurement to be skipped.
            db.Insert(new EtymoticMeasurement { PatientOid = "P-1", EarSide = "L", ProtocolName = "DP 4s", Result = 0, TestDate = new DateTime(2020, 2, 3) });
            // This measurement is linked by PatientOid "2" instead of a PatientId, and
            // GetSessions("P-2") is expected to find it; Result -2 is expected as TimeOut.
            db.Insert(new EtymoticMeasurement { PatientOid = "2", EarSide = "L", ProtocolName = "TE 64s", Result = -2, TestDate = new DateTime(2021, 3, 4) });
            // These are raw values, and the GetSessions test expects each one divided by 256: 640
            // → 2.5, -256 → -1.0, 896 → 3.5, 16640 → 65, 14080 → 55.
            db.Insert(new EtymoticFrequency { MeasurementOid = dp, FrequencyValue = 2000, DistortionProduct = 640, NoiseFloor = -256, SignalToNoiseRatio = 896, SoundPressureLevel1 = 16640, SoundPressureLevel2 = 14080, Status = "P" });
            // It is keyed to dp + 1 rather than dp, so Assert.Single on the converted
            // measurement's frequencies fails if rows of another measurement get mixed in.
            db.Insert(new EtymoticFrequency { MeasurementOid = dp + 1, FrequencyValue = 4000, Status = "F" });
            return path;
        }

        /// <summary>
        /// Open passes a dialog proxy that ignores every call, a function naming every test type
        /// "OAE", and the SNR graph type; "no argument" is passed as it stands.
        /// </summary>
        private static EtymoticDb Open(string path, Creator creator) =>
            new EtymoticDb(path, DispatchProxy.Create<IDialogService, NoDialogs>(), "no argument", t => "OAE", creator, InstrumentGraphType.SNR);

        [Fact]
        public void GetPatients_ConvertsEachPatientRow()
        {
            // Patients are expected in row order.
            var patients = Open(CreateEtymoticFile(), new Creator()).GetPatients().ToList();

            Assert.Equal(new[] { "P-1", "P-2", "3" }, patients.Select(p => p.SocialSecurityNumber));
            var erika = patients[0];
            // MothersName is expected to join the mother's first and last name with a space.
            Assert.Equal(("ALT-1", "Muster", "Erika", "Anna Muster", Gender.Female, new DateTime(2019, 5, 1)),
                (erika.PatientNo, erika.LastName, erika.FirstName, erika.MothersName, erika.Gender, erika.BirthDate));
            Assert.True(erika.IsImported);
            Assert.Equal("ERO-SCAN DB", erika.ImportSource);
            // P-2 has Sex "m" in lower case, and the test expects Unknown for it, while "F" gave
            // Female.
            Assert.Equal(Gender.Unknown, patients[1].Gender);
        }

        [Fact]
        public void GetSessions_ConvertsMeasurementsNotStoredYet_ByPatientIdOrElseByOid()
        {
            var creator = new Creator();
            var db = Open(CreateEtymoticFile(), creator);
            // A session of a Creator patient counts as already stored; its CreateDate matches the
            // second P-1 measurement, so only the first is expected back.
            var stored = creator.Create("P-1").GetInstance<ISession>();
            stored.CreateDate = new DateTime(2020, 2, 3);

            var session = Assert.Single(db.GetSessions("P-1", new[] { new SessionInfo(stored, "no session") }));
            Assert.Equal(new DateTime(2020, 1, 2, 10, 0, 0), session.CreateDate);
            // Notes are expected to put the measurement's Description on a new line after the
            // converted-from text.
            Assert.Equal("Converted from ERO-SCAN DB\nruhig", session.Notes);
            var oae = session.TestData.Get<IOaeMeasurements>().OtoacousticEmissions.Single();
            // Result 1 is expected as Pass, and the protocol name "DP*2s" as DP2s.
            Assert.Equal((EarSide.Right, OaeProtocolType.DP2s, OaeSimpleType.DP, MeasurementStatus.Pass),
                (oae.EarSide, oae.ProtocolType, oae.Type, oae.Result.Value));
            var frequency = Assert.Single(oae.Frequencies);
            Assert.Equal((2000.0, 2.5, -1.0, 3.5, 65, 55, MeasurementStatus.Pass),
                (frequency.Value, frequency.DistortionProduct, frequency.NoiseFloor, frequency.SignalToNoiseRatio,
                    frequency.SoundPressureLevel1.Value, frequency.SoundPressureLevel2.Value, frequency.Status.Value));

            // With an empty list of stored sessions nothing is skipped, and the measurement keyed
            // by "2" converts with its "TE 64s" protocol.
            var byOid = Assert.Single(db.GetSessions("P-2", new SessionInfo[0])).TestData.Get<IOaeMeasurements>().OtoacousticEmissions.Single();
            Assert.Equal((EarSide.Left, OaeProtocolType.TE64s, OaeSimpleType.TE, MeasurementStatus.TimeOut),
                (byOid.EarSide, byOid.ProtocolType, byOid.Type, byOid.Result.Value));
        }

        [Fact]
        public void DbaseDbHandler_ReadsTheRowsTheWhereClauseSelects()
        {
            // Code page 850 is used for both the records and the memo, so the "ö" in "Hörtest"
            // becomes a non-ASCII byte that has to be decoded back.
            var oem = CodePagesEncodingProvider.Instance.GetEncoding(850);
            var dir = Directory.CreateTempSubdirectory("Part011").FullName;
            // The six fields cover the character, numeric, logical, date and memo types; their
            // widths sum to 35.
            var fields = new (string Name, char Type, byte Length)[] { ("IDMESSEN", 'C', 6), ("TYP", 'C', 4), ("WERT", 'N', 6), ("FLGRT", 'L', 1), ("DATUM", 'D', 8), ("BEMERK", 'M', 10) };
            // Each record starts with the one-character deletion flag (" " for live, "*" for
            // deleted), followed by each value right-padded to its field width.
            string Record(string deleted, params string[] values) => deleted + string.Concat(values.Select((v, i) => v.PadRight(fields[i].Length)));
            // Only the first record passes the where clause: the second has another Typ, the third
            // another IdMessen, and the fourth is marked deleted; the apostrophe in "O'7"
            // exercises quoting.
            var records = new[]
            {
                Record(" ", "O'7", "DVAL", "12.5", "T", "20200102", "1"),
                Record(" ", "O'7", "TVAL", "1", "F", "20200102", ""),
                Record(" ", "8", "DVAL", "2", "F", "20200102", ""),
                Record("*", "O'7", "DVAL", "3", "F", "20200102", ""),
            };
            using (var writer = new BinaryWriter(File.Create(Path.Combine(dir, "ImpKurv.dbf"))))
            {
                // The dBase III version byte with memo (0x83) is followed by three last-update
                // bytes.
                writer.Write(new byte[] { 0x83, 120, 1, 2 });
                writer.Write(records.Length);
                // The header length is the 32-byte header plus 32 bytes per field plus the 0x0D
                // terminator: 33 + 32 × 6 = 225.
                writer.Write((short)(33 + 32 * fields.Length));
                // The record length is the deletion flag plus the field widths: 1 + 35 = 36.
                writer.Write((short)(1 + fields.Sum(f => f.Length)));
                // Reserved bytes fill the header up to offset 29.
                writer.Write(new byte[17]);
                // This is the language byte at offset 29; the next two reserved bytes close the
                // 32-byte header.
                writer.Write((byte)0x02);
                writer.Write(new byte[2]);
                foreach (var field in fields)
                {
                    // Each field descriptor is 32 bytes: an 11-byte zero-padded name, the type, 4
                    // address bytes, the length, and 15 zero bytes for the decimal count and
                    // reserved space.
                    writer.Write(Encoding.ASCII.GetBytes(field.Name.PadRight(11, '\0')));
                    writer.Write((byte)field.Type);
                    writer.Write(new byte[4]);
                    writer.Write(field.Length);
                    writer.Write(new byte[15]);
                }
                // This byte ends the field descriptors.
                writer.Write((byte)0x0D);
                // The records follow directly, and 0x1A marks the end of the file.
                writer.Write(oem.GetBytes(string.Concat(records) + "\x1A"));
            }
            // The memo file has two 512-byte blocks: block 0 stays zero as the header, and the
            // text goes into block 1, the number held in the first record's BEMERK, ended by two
            // 0x1A bytes.
            var memo = new byte[1024];
            oem.GetBytes("Hörtest\x1A\x1A").CopyTo(memo, 512);
            File.WriteAllBytes(Path.Combine(dir, "ImpKurv.dbt"), memo);

            // The where clause uses mixed-case column names while the file stores upper-case ones,
            // so the lookup is expected to ignore case.
            var where = DbaseDbHandler.SqlStringFactory.And(
                DbaseDbHandler.SqlStringFactory.Equal("IdMessen", "O'7", true),
                DbaseDbHandler.SqlStringFactory.Equal("Typ", "DVAL", true));
            // GetData takes the directory as the database and the file name without its extension
            // as the table.
            var row = new DbaseDbHandler(dir).GetData("ImpKurv", where).Tables[0].Rows.Cast<DataRow>().Single();

            // Each column is expected back typed: N as double, L "T" as true, D as DateTime, and M
            // as the memo text.
            Assert.Equal(("O'7", 12.5, true, new DateTime(2020, 1, 2), "Hörtest"),
                ((string)row["IdMessen"], (double)row["Wert"], (bool)row["FlgRt"], (DateTime)row["Datum"], (string)row["Bemerk"]));
        }
    }
}
