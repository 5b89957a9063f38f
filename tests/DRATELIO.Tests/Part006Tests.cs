/*
 * Builds small dBASE files in a temp folder and checks how the legacy measurement database is read
 * and converted. DratelioDb reads patients and session rows. TestConverter turns a session row
 * into tone, impedance, tone-decay or SISI test data, and the results feed a GDT file or device
 * settings. Most tests write patient.dbf, then messen.dbf through WriteSession, then the table for
 * the measurement, so the session row exists before conversion. A static constructor replaces the
 * process-wide settings manager with one that returns default instances. The last test checks the
 * Atlas registration service against its registration file.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using DBConverter.Class;
using DBConverter.Conversion;
using DRATELIO.Database.Adapter.AdiAdapter.Class;
using DRATELIO.Database.Adapter.OtoAccessAdapter;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.Integration.Gdt;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.SybeNo.Interface;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DratelioDatabase;
using DratelioDatabase.Enums;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part006Tests
    {
        /// <summary>
        /// xUnit creates a new class instance for each test, so each test writes its files into its
        /// own new temp folder.
        /// </summary>
        private readonly string m_dir = Directory.CreateTempSubdirectory("Part006").FullName;

        // The converters read the process-wide settings manager; the default one loads WPF types, so these tests inject defaults.
        private class DefaultSettings : ISettingsManager
        {
            /// <summary>
            /// Holds one settings object per type, created with new T() on first request and
            /// returned again on every later request.
            /// </summary>
            private readonly ConcurrentDictionary<Type, object> m_settings = new ConcurrentDictionary<Type, object>();

            public T Get<T>() where T : class, new() => (T)m_settings.GetOrAdd(typeof(T), _ => new T());

            /// <summary>
            /// Saving does nothing, so changes stay in memory only.
            /// </summary>
            public void Save<T>() where T : class, new()
            {
            }
        }

        /// <summary>
        /// Runs once before the class is first used, so the defaults are installed before any
        /// converter reads settings.
        /// </summary>
        static Part006Tests() => UseDefaultSettings();

        /// <summary>
        /// Internal so that other test classes can install the same defaults.
        /// </summary>
        internal static void UseDefaultSettings()
        {
            try
            {
                SettingsManager.InjectInstance(new DefaultSettings());
            }
            catch (InvalidOperationException)
            {
                // Injected by another test class already.
            }
        }

        // Writes <name>.dbf with the given "NAME:Type:Length" fields and rows.
        private void WriteDbf(string name, string fields, params string[][] rows)
        {
            // Splits the spec at spaces, and each field becomes a tuple of name, first letter of
            // the type and length. For example, IDMESSEN:C:8 gives (IDMESSEN, 'C', 8).
            var columns = fields.Split(' ').Select(f => f.Split(':')).Select(f => (Name: f[0], Type: f[1][0], Length: byte.Parse(f[2]))).ToArray();
            using var writer = new BinaryWriter(File.Create(Path.Combine(m_dir, name + ".dbf")));
            // Starts the dBASE header with version byte 0x03, followed by the three bytes of the
            // last-update date.
            writer.Write(new byte[] { 0x03, 120, 1, 1 });
            // Writes the record count as a 4-byte little-endian integer.
            writer.Write(rows.Length);
            // The header size is 32 header bytes, plus 32 bytes per field descriptor, plus the
            // 1-byte 0x0D terminator. Two fields give 97.
            writer.Write((short)(33 + 32 * columns.Length));
            // The record size is one deletion-flag byte plus all field widths. PATNR:C:8
            // VERSNR:C:8 gives 17.
            writer.Write((short)(1 + columns.Sum(c => c.Length)));
            // These reserved bytes complete the 32-byte header: 4 + 4 + 2 + 2 + 20.
            writer.Write(new byte[20]);
            foreach (var column in columns)
            {
                // Each descriptor takes 32 bytes: an 11-byte name padded with NUL, the type, 4
                // reserved bytes, the length and 15 more bytes. A field name must therefore fit in
                // 11 ASCII characters.
                writer.Write(Encoding.ASCII.GetBytes(column.Name.PadRight(11, '\0')));
                writer.Write((byte)column.Type);
                writer.Write(new byte[4]);
                // Length is a byte, so this writes a single byte.
                writer.Write(column.Length);
                writer.Write(new byte[15]);
            }
            // Ends the list of field descriptors.
            writer.Write((byte)0x0D);
            foreach (var row in rows)
            {
                // A leading space marks the record as not deleted. Each value, taken in column
                // order, is left-aligned and padded with spaces to its field width.
                writer.Write(Encoding.ASCII.GetBytes(" " + string.Concat(row.Select((value, i) => value.PadRight(columns[i].Length)))));
            }
            // Writes the dBASE end-of-file marker.
            writer.Write((byte)0x1A);
        }

        /// <summary>
        /// Writes messen.dbf with a single session of patient P1 (DATUM 20200102, ZEIT 10:30) and
        /// returns that row as read by a new DratelioDb. File.Create replaces any earlier
        /// messen.dbf.
        /// </summary>
        private DataRow WriteSession(string idMessen, string typ, string wandler, string device)
        {
            WriteDbf("messen", "IDMESSEN:C:8 PATNR:C:8 DATUM:D:8 ZEIT:C:5 TYP:C:1 WANDLER:C:20 FORM:C:1 MGERAET:C:12 BEMERK:C:20",
                new[] { idMessen, "P1", "20200102", "10:30", typ, wandler, "T", device, "" });
            return DratelioDb().GetSessions("P1").Single();
        }

        /// <summary>
        /// Each call opens the folder anew, with a PatientCreator over a new empty volatile
        /// database. insuranceNumberIsSource selects the column used as the patient id, as the
        /// patient test shows.
        /// </summary>
        private DratelioDb DratelioDb(bool insuranceNumberIsSource = false)
        {
            return new DratelioDb(m_dir, insuranceNumberIsSource, new PatientCreator(new VolatileDatabaseService<string>(null).CreateDatabase("volatile")));
        }

        [Fact]
        public void ToneAudiogramSession_ConvertsToTonesPerEarAndConduction()
        {
            WriteDbf("patient", "PATNR:C:8 VERSNR:C:8", new[] { "P1", "" });
            // Session T1 has transducer field LL KL and device MA 42.
            var head = WriteSession("T1", "T", "LL KL", "MA 42");
            // Level columns hold (dB HL + 20) * 2; SW codes K = air, B = bone conduction, M = MCL, F = free field; REPORT B marks a binaural row.
            WriteDbf("ton", "IDMESSEN:C:8 FLGRT:L:1 FLGBL:L:1 SIGNALRT:C:4 SIGNALBL:C:4 SWRT:C:1 SWBL:C:1 PEGELRT:N:4 PEGELBL:N:4 ABGERK:C:5 REPORT:C:10",
                new[] { "T2", "T", "F", "T5", "", "K", "", "60", "0", "", "" },
                new[] { "T1", "T", "F", "T7", "", "K", "", "120", "0", "", "" },
                new[] { "T1", "T", "F", "T5", "", "K", "", "100", "0", "", "" },
                new[] { "T1", "F", "T", "", "T5", "", "B", "0", "80", "", "" },
                new[] { "T1", "T", "F", "T5", "", "M", "", "180", "0", "", "" },
                new[] { "T1", "T", "T", "T5", "T5", "F", "F", "120", "120", "", "B" });

            // The T2 row belongs to another session. By value / 2 - 20, the five T1 rows give 120
            // → 40, 100 → 30, 80 → 20, 180 → 70 and 120 → 40.
            var converter = new TestConverter(DratelioDb());
            // The session converts to a single audiometry record, with one tone audiometry per ear
            // and conduction.
            var tones = converter.ConvertSession(head).Cast<IAudiometryMeasurements>().Single().ToneAudiometries.ToArray();

            // Expected order: bone conduction on the left, air conduction on the right, the MCL
            // row as right ear with no conduction type, then the binaural free-field row.
            Assert.Equal(new[] { (EarSide.Left, ConductionTypes.BC), (EarSide.Right, ConductionTypes.AC), (EarSide.Right, ConductionTypes.None), (EarSide.Binaural, ConductionTypes.FF) }, tones.Select(t => (t.EarSide, t.ConductionTypes)));
            Assert.All(tones, t => Assert.Equal((ThresholdMethodEnum.Manual, "T1", InputTypesEnum.Undefined), (t.ThresholdMethod, t.DratelioDBIDMessen, t.SignalTypeMasking)));
            // Left BC: the T5 row at 80 becomes 1000 Hz, 20 dB.
            Assert.Equal(new[] { (1000, (int?)20) }, tones[0].Thresholds.Select(t => (t.Frequency, t.Intensity)));
            // Right AC collects both K rows, T5 at 100 (1000 Hz, 30) and T7 at 120 (2000 Hz, 40).
            // They come out as 1000 then 2000, although the T7 row comes first in the file.
            Assert.Equal(new[] { (1000, (int?)30), (2000, (int?)40) }, tones[1].Thresholds.Select(t => (t.Frequency, t.Intensity)));

            // The GDT export groups the session's tones as GdtExporter.Export does.
            var gdtFile = new GdtFile(XGdt.Version21, ((int)GdtFileFormatEnum.CP437).ToString());
            // GetValueOrDefault turns a missing condition into the enum default, so tones without
            // a condition land in one group.
            foreach (var group in tones.GroupBy(t => (t.ConductionTypes, t.Condition.GetValueOrDefault(), t.MeasurementType)))
            {
                gdtFile.AddAudiometrieMeasurements(group.ToArray());
            }
            // Save returns true on success.
            Assert.True(gdtFile.Save(Path.Combine(m_dir, "Result.gdt")));
            // Each GDT line starts with a 3-digit length. Dropping it leaves the 4-digit field id
            // followed by the content.
            var lines = File.ReadAllLines(Path.Combine(m_dir, "Result.gdt")).Select(l => l.Substring(3)).ToArray();
            // Field 8411 carries a test title, and the MCL tone produces this one.
            Assert.Contains("8411Audiometrie LL-MCL", lines);
            // Each 8438 line holds one point. The MCL point appears as RE at 1000 Hz with 70 dB,
            // converted from the stored 180.
            Assert.Contains("8438(RE,LL,N,1000,70,-20)", lines);
            // The binaural free-field point appears as RL, FF at 1000 Hz with 40 dB.
            Assert.Contains("8438(RL,FF,N,1000,40,-20)", lines);
        }

        [Fact]
        public void Ma55Hl2Session_ShowsAsAToneAudiogramWithTheDefaultSymbols()
        {
            WriteDbf("patient", "PATNR:C:8 VERSNR:C:8", new[] { "P1", "" });
            // Device MA 55, and the tone row below has REPORT HL2.
            var head = WriteSession("T1", "T", "LL KL", "MA 55");
            WriteDbf("ton", "IDMESSEN:C:8 FLGRT:L:1 FLGBL:L:1 SIGNALRT:C:4 SIGNALBL:C:4 SWRT:C:1 SWBL:C:1 PEGELRT:N:4 PEGELBL:N:4 ABGERK:C:5 REPORT:C:10",
                new[] { "T1", "T", "F", "T5", "", "K", "", "100", "0", "", "HL2" });

            // The record as the converter's session view model builds it for its preview and the clinic database.
            var dratelioDb = DratelioDb();
            // The same conversion as in the tone test; the builder then assembles the record
            // together with the session's device information.
            var tones = new TestConverter(dratelioDb).ConvertSession(head).Cast<IAudiometryMeasurements>().Single().ToneAudiometries.ToArray();
            // The function passed here supplies the record's name.
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(DateTimeOffset.Now).AddDeviceInformation(dratelioDb.GetDeviceInformationFromDratelioDb(head));
            builder.AddToneAudiometryItems(tones);
            var testData = builder.GetTestData();

            // The HL2 row is read as secondary manual thresholds, unaided.
            Assert.Equal((ThresholdMethodEnum.SecondaryManual, ConditionEnum.Unaided), (tones.Single().ThresholdMethod, tones.Single().Condition));
            // The built record has type tone audiometry and filter type manual tone audiometry.
            Assert.Equal((MeasurementTypeEnum.ToneAudiometry, MeasurementFilterTypeEnum.ToneAudiometryManual), (testData.GetMeasurementType(), testData.GetMeasurementFilterType()));
            // The settings built from the record are audiometry device settings. 1000 Hz air
            // conduction must be available for the secondary manual method.
            var settings = (AudiometryDeviceSettingsViewModel)MeasurementViewModels.DeviceSettingsViewModel.CreateFromTestData(testData);
            Assert.True(settings.IsFrequencyAvailable(1000, false, ConductionTypes.AC, ThresholdMethodEnum.SecondaryManual));
            // Records without a symbol set of their own are drawn with the settings' default (International): the standard markers.
            Assert.Equal(AudiogramSymbolSetEnum.International, MarkerProviderFactory.GetAudiometryMarkerProvider(SettingsManager.Get<GeneralSettings>().AudiogramSymbolSet).AudiogramSymbolSet);
        }

        [Fact]
        public void TympanogramSession_ConvertsSingleValuesAndCurve()
        {
            WriteDbf("patient", "PATNR:C:8 VERSNR:C:8", new[] { "P1", "" });
            // Session I1 has type I, transducer field TYM-R and device touchTymp.
            var head = WriteSession("I1", "I", "TYM-R", "touchTymp");
            // Right then left: volume 3 digits, pressure 4, compliance 3 hex digits, gradient 3.
            WriteDbf("impleist", "IDMESSEN:C:8 TVOL:C:6 TDRUCK:C:8 TCOMP:C:6 TGRAD:C:6 RFREQ:C:20",
                new[] { "I1", "150120", "-100  50", "0A5096", "100 80", "-150 0.3 50 1.5" });
            // A curve row: its length, then points of 4 (pressure) and 3 (volume / 100) digits, then '#' and the probe frequency.
            WriteDbf("impkurv", "IDMESSEN:C:8 TYP:C:4 FENR:N:3 FELD:C:40",
                new[] { "I1", "TVAL", "1", "  30-200 30   0165 200 40#0000 226" },
                new[] { "I1", "RVAL", "2", "  09#0000 678" });

            // Traced values: TVOL 150 → 1.5, TDRUCK -100 → -100, TCOMP hex 0A5 = 165 → 1.65, TGRAD
            // 100. Only the first value in each column belongs to the right ear.
            var converter = new TestConverter(DratelioDb());
            // The impedance record holds a single tympanogram, even though an RVAL row is present.
            var impedance = converter.ConvertSession(head).Cast<IImpedanceMeasurements>().Single();
            var tympanogram = impedance.Tympanograms.Single();

            // The session type is recognised, so the converter does not flag it as unsupported.
            Assert.False(converter.IsNotSupportedSession);
            // The creation time comes from the session's DATUM and ZEIT columns, with the local
            // offset.
            Assert.Equal(new DateTimeOffset(new DateTime(2020, 1, 2, 10, 30, 0)), impedance.CreateDate);
            Assert.Equal((EarSide.Right, 1.5, -100.0, 1.65, 100.0, 226, 3), (tympanogram.EarSide, tympanogram.ChannelVolume, tympanogram.Pressure, tympanogram.Compliance, tympanogram.Gradient, tympanogram.Frequency, tympanogram.NumberOfPoints));
            // The curve points read as pressure/volume pairs -200/30, 0/165 and 200/40. Dividing
            // the volumes by 100 gives 0.3, 1.65 and 0.4, and the 226 after '#' becomes the probe
            // frequency.
            Assert.Equal(new[] { -200.0, 0, 200 }, tympanogram.XAxisData);
            Assert.Equal(new[] { 0.3, 1.65, 0.4 }, tympanogram.YAxisData.Select(y => Math.Round(y, 2)));
            // The four RFREQ values become the normative box's minimum pressure, minimum volume,
            // maximum pressure and maximum volume.
            Assert.Equal((-150, 0.3, 50, 1.5), (tympanogram.NormativeBox.MinPressure, tympanogram.NormativeBox.MinVolume, tympanogram.NormativeBox.MaxPressure, tympanogram.NormativeBox.MaxVolume));
        }

        [Fact]
        public void ToneDecaySession_SkipsARowWithoutSignalAndConvertsTheOthers()
        {
            WriteDbf("patient", "PATNR:C:8 VERSNR:C:8", new[] { "P1", "" });
            // Transducer field DEC marks the session as tone decay.
            var head = WriteSession("D1", "T", "DEC", "MA 42");
            // Left rows (FLGBL): one without a signal code, then C5 (1000 Hz) starting at 30 dB and ending at 45 dB; REPORT "#%A" gives durations 2 and 4.
            WriteDbf("ton", "IDMESSEN:C:8 FLGRT:L:1 FLGBL:L:1 SIGNALRT:C:4 SIGNALBL:C:4 SWRT:C:1 SWBL:C:1 PEGELRT:N:4 PEGELBL:N:4 ABGERK:C:5 REPORT:C:10",
                new[] { "D1", "F", "T", "", "", "", "", "0", "0", "", "" },
                new[] { "D1", "F", "T", "", "C5", "", "", "100", "130", "", "#%A!!" });

            // The first row has no signal code and yields no result. The second row gives 1000 Hz
            // from C5.
            var decay = new TestConverter(DratelioDb()).ConvertSession(head).Cast<IAudiometryMeasurements>().Single().ToneDecayAudiometries.Single();

            // The base of 30 is PEGELRT 100 / 2 - 20, and the end of 45 is PEGELBL 130 / 2 - 20.
            // The increment is their difference, 15.
            Assert.Equal((EarSide.Left, 1000, 30, 15), (decay.EarSide, decay.Frequency, decay.BaseLevel, decay.Increment));
            Assert.Equal(new[] { 2, 4 }, decay.Durations);
        }

        [Fact]
        public void SisiSessionWithThePercentageInReport_ConvertsWithoutToneCounts()
        {
            WriteDbf("patient", "PATNR:C:8 VERSNR:C:8", new[] { "P1", "" });
            // Transducer field SISI marks the session as SISI.
            var head = WriteSession("S1", "T", "SISI", "MA 42");
            // A left row at I5 (1000 Hz) whose Report holds the percentage and whose Abgerk has no slash.
            WriteDbf("ton", "IDMESSEN:C:8 FLGRT:L:1 FLGBL:L:1 SIGNALRT:C:4 SIGNALBL:C:4 SWRT:C:1 SWBL:C:1 PEGELRT:N:4 PEGELBL:N:4 ABGERK:C:5 REPORT:C:10",
                new[] { "S1", "F", "T", "", "I5", "", "", "100", "0", "", "#80" });

            // The single row yields a single SISI result.
            var result = new TestConverter(DratelioDb()).ConvertSession(head).Cast<IAudiometryMeasurements>().Single().SisiAudiometries.Single().Results.Single();

            // The percentage 80 comes from "#80" in REPORT. ABGERK has no slash, so both counts
            // stay 0.
            Assert.Equal((1000, 80, 0, 0), (result.Frequency, result.Percentage, result.GivenCount, result.RecognizedCount));
        }

        [Fact]
        public void TympanogramSessionOfBothEars_KeepsASingleStoredCurve()
        {
            WriteDbf("patient", "PATNR:C:8 VERSNR:C:8", new[] { "P1", "" });
            // Transducer field TYM-RL covers both ears.
            var head = WriteSession("I1", "I", "TYM-RL", "touchTymp");
            WriteDbf("impleist", "IDMESSEN:C:8 TVOL:C:6 TDRUCK:C:8 TCOMP:C:6 TGRAD:C:6 RFREQ:C:20",
                new[] { "I1", "150120", "-100  50", "0A5096", "100 80", "-150 0.3 50 1.5" });
            // Only one curve is stored; it is the first (right) curve of the record.
            WriteDbf("impkurv", "IDMESSEN:C:8 TYP:C:4 FENR:N:3 FELD:C:40",
                new[] { "I1", "TVAL", "1", "  30-200 30   0165 200 40#0000 226" });

            // Only the right tympanogram is checked, and it receives the single stored curve.
            var tympanograms = new TestConverter(DratelioDb()).ConvertSession(head).Cast<IImpedanceMeasurements>().Single().Tympanograms.ToArray();

            var right = tympanograms.Single(t => t.EarSide == EarSide.Right);
            Assert.Equal((3, 226), (right.NumberOfPoints, right.Frequency));
            Assert.Equal(new[] { -200.0, 0, 200 }, right.XAxisData);
        }

        [Fact]
        public void DratelioDb_ReadsPatientsWithTheChosenIdAndTheirSessions()
        {
            // P1 has an insurance number and a birth date. P2 has neither.
            WriteDbf("patient", "PATNR:C:8 NAME:C:12 VORNAME:C:12 GEBDAT:D:8 GESCHL:C:1 VERSNR:C:10",
                new[] { "P1", "Muster", "Erika", "19800501", "W", "V-77" },
                new[] { "P2", "Beispiel", "Max", "", "M", "" });
            // Sessions A and C belong to P1, and session B belongs to P2.
            WriteDbf("messen", "IDMESSEN:C:8 PATNR:C:8 TYP:C:1",
                new[] { "A", "P1", "T" }, new[] { "B", "P2", "I" }, new[] { "C", "P1", "S" });

            // With insuranceNumberIsSource set, VERSNR becomes the patient's id wherever it is
            // filled in.
            var db = DratelioDb(insuranceNumberIsSource: true);
            var patients = db.GetPatients().ToArray();

            // No patient row was rejected.
            Assert.Equal(0, db.NumberOfCorruptPatients);
            // P1 gets V-77 as number and as insurance number and keeps P1 as PatientNo. P2, whose
            // VERSNR is empty, falls back to P2. The empty GEBDAT gives default(DateTime), W maps
            // to Female and M maps to Male.
            Assert.Equal(new[] { ("V-77", "P1", "Muster", "Erika", new DateTime(1980, 5, 1), Gender.Female, "V-77"), ("P2", "P2", "Beispiel", "Max", default(DateTime), Gender.Male, "") },
                patients.Select(p => (p.SocialSecurityNumber, p.PatientNo, p.LastName, p.FirstName, p.BirthDate, p.Gender, p.InsuranceNumber)));
            // Looking up sessions by the chosen id V-77 finds P1's sessions A and C, in file
            // order.
            Assert.Equal(new[] { "A", "C" }, db.GetSessions("V-77").Select(row => row.GetValue(ColumnName.IdMessen)));
            // No ton.dbf exists in this folder, and asking for its rows with a null id throws
            // GeneralDatabaseException.
            Assert.Throws<GeneralDatabaseException>(() => db.GetRawData(DbfName.Ton, null));
        }

        [Fact]
        public void RegistrationService_IsTheAtlasHostsAndChecksTheConvertersRegistrationFile()
        {
            // As App builds it: the converter's application id and modules, found by its database type.
            const string applicationGuid = "E4B215E8-310D-4495-A751-71B36D3390BC";
            // Sets ProgramData for this process to a folder under the temp path before the
            // registration path is computed.
            Environment.SetEnvironmentVariable("ProgramData", Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", "ProgramData"));
            // The list holds only the Atlas service, built from the application id, three module
            // ids and two further strings.
            var services = new List<IModuleRegistrationService>
            {
                new OtoAccessRegistrationService(applicationGuid,
                    new[] { "60518E9E-A823-4AB5-91AC-11879AFC140B", "AA2B7A1F-06E1-4CBB-B547-708A920AF16D", "0E72DEFC-986F-46AD-85F3-F6DF2736477F" },
                    "regAtlas", "unregAtlas")
            };
            // Picked by its Type, as App does; the as cast would give null for a different service
            // class.
            var service = services.FirstOrDefault(module => module.Type == DatabaseType.Atlas) as OtoAccessRegistrationService;
            var path = ModuleRegistrationWriter.GetRegistrationFilePath(applicationGuid);
            // Deleting first stops a file left by an earlier run from making the next assert fail.
            ModuleRegistrationWriter.DeleteRegistrationFile(applicationGuid, null);

            Assert.NotNull(service);
            // Without the file, the module counts as unregistered.
            Assert.False(service.IsModuleRegistered());
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // An empty file is enough for the service to report the module as registered.
            File.WriteAllText(path, string.Empty);
            try
            {
                Assert.True(service.IsModuleRegistered());
            }
            finally
            {
                // Removes the file even when the assert fails, so later runs start from an
                // unregistered state.
                ModuleRegistrationWriter.DeleteRegistrationFile(applicationGuid, null);
            }
        }
    }
}
