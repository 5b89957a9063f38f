/*
 * Tests the signed test-data records: a builder per measurement kind, writing and reading with a
 * signature, and what happens to changed or unreadable XML. They also cover merging and updating
 * audiometry measurements and the display strings of impedance items. A module initializer writes
 * an RSA key file and names it in an environment variable before any test runs, unless a key file
 * is already named. RoundTrip writes a record with ToBytes and reads it back with
 * TestDataFactory.GetFromBytes, which reports whether the signature held. Several checks expect a
 * value to come back under a different enum name than the one it was built with.
 */
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using DRATELIO.Common.TestData.Abr;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Laerm;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.Common.TestData.XML.Structure;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part029Tests
    {
        // The signing key is read once per process from the file the variable names, so it is
        // created before any test runs.
        [ModuleInitializer]
        internal static void CreateSigningKey()
        {
            // A key file already named by the environment is kept, so a key supplied from outside
            // is used instead of a new one.
            if (Environment.GetEnvironmentVariable("DRATELIO_TESTDATA_SIGNING_KEY_FILE") != null) return;
            // A fresh folder from a new Guid keeps each process's key file apart from the others.
            var file = Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"), "signing-key.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            // ToXmlString(true) includes the private key parameters, which signing needs, and the
            // key is 2048 bits.
            using (var rsa = RSA.Create(2048)) File.WriteAllText(file, rsa.ToXmlString(true));
            // The variable is set only after the file is written, so whatever reads it finds a
            // complete key.
            Environment.SetEnvironmentVariable("DRATELIO_TESTDATA_SIGNING_KEY_FILE", file);
        }

        /// <summary>
        /// A fixed creation time with a one-hour offset. DateTimeOffset equality compares the
        /// instant, so a value read back with another offset still matches.
        /// </summary>
        private static readonly DateTimeOffset Created = new DateTimeOffset(2021, 3, 4, 10, 20, 30, TimeSpan.FromHours(1));

        /// <summary>
        /// A new object on each call. This is what makes the NotSame check meaningful: the record
        /// must hold its own copy of the device information.
        /// </summary>
        private static DeviceInformation Device() => new DeviceInformation
        {
            Id = DeviceEnum.MA42, SerialNumber = "MA-4711", LicenseInformation = new LicenseInformation { IsBcLicensed = true }
        };

        /// <summary>
        /// One air-conduction threshold at 1000 Hz, heard at the given intensity.
        /// </summary>
        private static Tone Tone(EarSide earSide, int intensity) => new Tone
        {
            EarSide = earSide, ConductionTypes = ConductionTypes.AirConduction, ThresholdMethod = ThresholdMethodEnum.Manual,
            Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = intensity, Status = ToneAudiometryStatus.Responded } }
        };

        /// <summary>
        /// The builders take this as the function that names a record. It returns the type name of
        /// the record's measurements, for example "AudiometryMeasurements", or null when the record
        /// has no measurements.
        /// </summary>
        private static string KindName(ITestData testData) => testData.Get<IMeasurements>()?.GetType().Name;

        /// <summary>
        /// hasValidSignature is false when the signature does not match the bytes read.
        /// </summary>
        private static ITestData RoundTrip(ITestData testData, out bool hasValidSignature) =>
            TestDataFactory.GetFromBytes(testData.ToBytes(), out hasValidSignature);

        [Fact]
        public void TestDataBuilderBuildsEachKind()
        {
            // One builder is reused for every kind, and each Initialize<T> starts a new record of
            // that kind, which GetTestData then returns.
            var builder = new TestDataBuilder(KindName);
            var device = Device();

            builder.Initialize<IAudiometryMeasurements>(Created).AddDeviceInformation(device);
            // The null entry is skipped, so the record ends up with exactly one tone.
            builder.AddToneAudiometryItems(new[] { Tone(EarSide.Left, 40), null });
            var audiometry = builder.GetTestData();

            builder.Initialize<IImpedanceMeasurements>(Created).AddDeviceInformation(device);
            builder.AddTympanogramItems(new[] { new Tympanogram { EarSide = EarSide.Right, Status = MeasurementStatus.Pass } });
            builder.AddReflexItems(new[] { new Reflex { EarSide = EarSide.Right, Mode = ReflexMode.IPSI } });
            var impedance = builder.GetTestData();

            builder.Initialize<ILaermMeasurements>(Created).AddDeviceInformation(device);
            builder.AddLaerm(new Laerm1 { Notes = "n" });
            var laerm = builder.GetTestData();

            builder.Initialize<IOaeMeasurements>(Created).AddDeviceInformation(device);
            builder.AddOaeItems(new[] { new OtoacousticEmission { EarSide = EarSide.Left, Type = OaeSimpleType.DP } });
            var oae = builder.GetTestData();

            builder.Initialize<IAbrMeasurements>(Created).AddDeviceInformation(device);
            builder.AddAbrItems(new[] { new AuditoryBrainstemResponse { EarSide = EarSide.Right, Result = MeasurementStatus.Pass } });
            var abr = builder.GetTestData();

            Assert.Equal("AudiometryMeasurements", audiometry.Name);
            Assert.Single(audiometry.Get<IAudiometryMeasurements>().ToneAudiometries);
            // Asking a record for another kind of measurements gives null rather than an
            // exception.
            Assert.Null(audiometry.Get<IImpedanceMeasurements>());
            // A tympanogram with status Pass gives the record an overall tympanometry status of
            // Ok.
            Assert.Equal(MeasurementStatus.Ok, impedance.Get<IImpedanceMeasurements>().TympanometryStatus);
            // Tympanograms and reflexes added to one record make HasTympReflexes true.
            Assert.True(impedance.Get<IImpedanceMeasurements>().HasTympReflexes);
            Assert.IsType<Laerm1>(laerm.Get<ILaermMeasurements>().Laerm);
            Assert.True(oae.HasData<IOaeMeasurements>(EarSide.Left));
            Assert.Equal(MeasurementStatus.Pass, ((AbrMeasurements)abr.Get<IAbrMeasurements>()).Result);
            Assert.All(new[] { audiometry, impedance, laerm, oae, abr }, t =>
            {
                Assert.Equal(DeviceEnum.MA42, t.DeviceType);
                // The record holds its own copy of the device information, not the object passed
                // in.
                Assert.NotSame(device, t.DeviceInformation);
                Assert.Equal(Created, t.Get<IMeasurements>().CreateDate);
            });
        }

        [Fact]
        public void SignedXmlReadsBackWithTheSameValues()
        {
            var audiometry = new AudiometryBuilder(KindName).Initialize(Created).AddDeviceInformation(Device())
                .AddToneAudiometryItems(new[] { Tone(EarSide.MonauralLeft, 45) }).GetTestData();
            var impedance = new ImpedanceBuilder(KindName).Initialize(Created).AddDeviceInformation(Device())
                .AddReflexDecayItems(new[] { new ReflexDecay { EarSide = EarSide.Left, Mode = ReflexMode.Contralateral, Frequency = 500, Decay = 12.5 } })
                .GetTestData();
            var oae = new OaeBuilder(KindName).Initialize(Created)
                .AddOaeItems(new[] { new OtoacousticEmission { EarSide = EarSide.Right, Type = OaeSimpleType.TE, ProtocolType = OaeProtocolType.TE64s } })
                .GetTestData();
            var abr = new AbrBuilder(KindName).Initialize(Created)
                .AddAbrItems(new[] { new AuditoryBrainstemResponse { EarSide = EarSide.Left, StimulusLevel = 35 } }).GetTestData();
            // The Laerm, OAE and ABR records get no device information, yet their signatures must
            // still read as valid. The note contains "ä" to check that UTF-8 text survives the
            // round trip.
            var laerm = new LaermBuilder(KindName).Initialize(Created).AddLaerm(new Laerm1 { Notes = "Lärm" }).GetTestData();

            // An alias is written under the name it stands for.
            Assert.Contains("<EarSide>Binaural</EarSide>", Encoding.UTF8.GetString(audiometry.ToBytes()));

            var tone = RoundTrip(audiometry, out var valid).Get<IAudiometryMeasurements>().ToneAudiometries.Single();
            Assert.True(valid);
            // The tone was built as MonauralLeft, AirConduction and Responded, and it reads back
            // as Binaural, AC and Heard.
            Assert.Equal((EarSide.Binaural, ConductionTypes.AC, 45, ToneAudiometryStatus.Heard),
                (tone.EarSide, tone.ConductionTypes, tone.Thresholds[0].Intensity.Value, tone.Thresholds[0].Status));
            var readAudiometry = RoundTrip(audiometry, out _);
            Assert.Equal(("MA-4711", true, Created), (readAudiometry.DeviceInformation.SerialNumber,
                readAudiometry.DeviceInformation.LicenseInformation.IsBcLicensed, readAudiometry.Get<IMeasurements>().CreateDate));

            var decay = RoundTrip(impedance, out valid).Get<IImpedanceMeasurements>().ReflexDecays.Single();
            Assert.True(valid);
            // A decay built with Contralateral reads back as CONTRA, and its frequency and decay
            // keep their values.
            Assert.Equal((ReflexMode.CONTRA, 500, 12.5), (decay.Mode, decay.Frequency, decay.Decay.Value));
            var emission = RoundTrip(oae, out valid).Get<IOaeMeasurements>().OtoacousticEmissions.Single();
            Assert.True(valid);
            Assert.Equal((EarSide.Right, OaeProtocolType.TE64s), (emission.EarSide, emission.ProtocolType));
            // The ABR stimulus level of 35 reads back as the unsigned value 35u.
            Assert.Equal(35u, RoundTrip(abr, out valid).Get<IAbrMeasurements>().AuditoryBrainstemResponses.Single().StimulusLevel);
            Assert.True(valid);
            Assert.Equal("Lärm", RoundTrip(laerm, out valid).Get<ILaermMeasurements>().Laerm.Notes);
            Assert.True(valid);
        }

        [Fact]
        public void ChangedXmlIsReadAsUnsignedAndLosesItsLicenseInformation()
        {
            var testData = new AudiometryBuilder(KindName).Initialize(Created).AddDeviceInformation(Device())
                .AddToneAudiometryItems(new[] { Tone(EarSide.Left, 45) }).GetTestData();
            var xml = Encoding.UTF8.GetString(testData.ToBytes());

            // Changing one intensity in the written XML breaks the signature. The record is still
            // read, carrying the changed value 5.
            var changed = TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(xml.Replace("<Intensity>45<", "<Intensity>5<")), out var valid);
            Assert.False(valid);
            Assert.Equal(5, changed.Get<IAudiometryMeasurements>().ToneAudiometries.Single().Thresholds[0].Intensity);
            // An unsigned record gets the shared LicenseInformation.Null, so the BC licence from
            // the original record is gone.
            Assert.Same(LicenseInformation.Null, changed.DeviceInformation.LicenseInformation);

            // A record whose content cannot be read gives no record instead of an exception.
            Assert.Null(TestDataFactory.GetFromBytes(Encoding.UTF8.GetBytes(xml.Replace("<EarSide>Left<", "<EarSide>Sideways<")), out valid));
            // The signature flag is false here as well.
            Assert.False(valid);
        }

        [Fact]
        public void ToneWithoutThresholdsReadsBackAsHavingNoStatusAndNoThresholds()
        {
            var testData = new AudiometryBuilder(KindName).Initialize(Created).AddDeviceInformation(Device())
                .AddToneAudiometryItems(new[] { new Tone { EarSide = EarSide.Left, ThresholdMethod = ThresholdMethodEnum.Manual } }).GetTestData();

            // GetCopy with null as its second argument copies the record. A tone built without
            // thresholds has no status, and the measurements report no thresholds.
            var measurements = TestDataFactory.GetCopy(testData, null).Get<IAudiometryMeasurements>();

            Assert.Null(measurements.ToneAudiometries.Single().Status);
            Assert.False(measurements.HasThresholds);
        }

        [Fact]
        public void ImpedanceRecordHasDataForAnEarThatOnlyALaterListHolds()
        {
            var testData = new ImpedanceBuilder(KindName).Initialize(Created).AddDeviceInformation(Device())
                .AddTympanogramItems(new[] { new Tympanogram { EarSide = EarSide.Right, Status = MeasurementStatus.Pass } })
                .AddReflexItems(new[] { new Reflex { EarSide = EarSide.Left, Mode = ReflexMode.IPSI } }).GetTestData();

            // The right ear is held only by the tympanogram and the left only by the reflex list.
            // Left is found, and Both holds because the two lists together cover both ears.
            Assert.True(testData.HasData<IImpedanceMeasurements>(EarSide.Left));
            Assert.True(testData.HasData<IImpedanceMeasurements>(EarSide.Both));
        }

        /// <summary>
        /// Two settings give values (interchanged ears, US symbol set) and two give null, so
        /// UpdateFrom is tested with both filled and empty settings.
        /// </summary>
        private class Configuration : IDeviceConfiguration
        {
            public bool? ShowEarSidesInterchanged => true;
            public DisplayTypeEnum? DisplayType => null;
            public AudiogramSymbolSetEnum? SymbolSet => AudiogramSymbolSetEnum.US;
            public BCLineStyleEnum? BoneLineStyle => null;
        }

        [Fact]
        public void MeasurementsMergeAndUpdateFromAnotherSource()
        {
            var left = TestDataFactory.GetNew<IAudiometryMeasurements>(Created);
            ((AudiometryMeasurements)left.Get<IAudiometryMeasurements>()).ToneAudiometryList = new[] { Tone(EarSide.Left, 30) };
            var right = new AudiometryBuilder(KindName).Initialize(Created)
                .AddToneAudiometryItems(new[] { Tone(EarSide.Right, 50) })
                .AddSpeechAudiometryItems(new[] { new Speech { EarSide = EarSide.Right } }).GetTestData();

            var measurements = left.Get<IAudiometryMeasurements>();
            // Merge adds the right-ear tone and speech to the left-ear record, so the record's ear
            // side becomes Both.
            measurements.Merge(right.Get<IAudiometryMeasurements>());
            measurements.UpdateFrom(new Configuration());

            Assert.Equal(EarSide.Both, measurements.EarSide);
            Assert.True(left.HasData<IAudiometryMeasurements>(EarSide.Both));
            var tone = measurements.ToneAudiometries.Last();
            // The last tone, which came from the right-ear record, takes interchanged ears from
            // the configuration. It reads Standard for its symbol set, Combined for its display
            // and Dashed for its bone line.
            Assert.Equal((true, AudiogramSymbolSetEnum.Standard, DisplayTypeEnum.Combined, BCLineStyleEnum.Dashed),
                (tone.ShowEarSidesInterchanged.Value, tone.SymbolSet, tone.DisplayType, tone.BoneLineStyle));
            // The speech item gets SingleAudiogram and a solid bone line instead of the tone's
            // values.
            Assert.Equal((DisplayTypeEnum.SingleAudiogram, BCLineStyleEnum.Solid),
                (measurements.SpeechAudiometries.Single().DisplayType, measurements.SpeechAudiometries.Single().BoneLineStyle));
            // Merging OAE measurements into audiometry measurements throws
            // NotImplementedException.
            Assert.Throws<NotImplementedException>(() => measurements.Merge(TestDataFactory.GetNew<IOaeMeasurements>().Get<IOaeMeasurements>()));
        }

        [Fact]
        public void DisplayStringsComeFromTheResources()
        {
            // A broadband stimulus is shown as "BB" with its level. A tone stimulus is shown by
            // its frequency in Hz with its level.
            Assert.Equal("BB, 90 dB", new ReflexDecay { StimulusType = StimulusType.Broadband, Level = 90 }.ToString());
            Assert.Equal("1000 Hz, 85 dB", new ReflexDecay { StimulusType = StimulusType.Tone, Frequency = 1000, Level = 85 }.ToString());
            // Pressures are shown as whole numbers and volumes with one decimal place, so 0.25
            // shows as 0.3 and 1.55 as 1.6.
            Assert.Equal("Normative box: -100 to 50 daPa, 0.3 to 1.6 ml",
                new NormativeBox { MinPressure = -100, MaxPressure = 50, MinVolume = 0.25, MaxVolume = 1.55 }.ToString());
        }
    }
}
