/*
 * Checks how measurement records are converted into the host's XML and into the patient export
 * file. Two shared builders make a right-ear tone audiogram and a two-ear tympanogram record with
 * reflexes, and Part023Tests also calls them. Each conversion test runs a record through
 * DratelioToNoahConverter and decodes the bytes as UTF-8. It then strips a leading byte-order
 * mark, parses the text, and reads elements in the audiogram or impedance namespace. The last test
 * writes a patient from a volatile database through NoahWriter to a temporary file and reads it
 * back with XmlSerializer.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using System.Xml.Serialization;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.Database.Xml.Noah.Enums;
using DRATELIO.Database.Xml.Noah.Export;
using DRATELIO.Database.Xml.Noah.Measurements;
using DRATELIO.DataManagement.Class;
using DRATELIO.NoahSerialization.Converter;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    public class Part024Tests
    {
        /// <summary>
        /// Element names in the converted documents are qualified with these namespaces, so each
        /// lookup combines one with the local name.
        /// </summary>
        private static readonly XNamespace Audiogram = "http://www.himsa.com/Measurement/Audiogram";
        private static readonly XNamespace Impedance = "http://www.himsa.com/Measurement/Impedance";

        /// <summary>
        /// The right ear has one heard point, 35 at 1000, and one no-response point, 90 at 4000.
        /// </summary>
        internal static ITestData ToneAudiogram() => new AudiometryBuilder(t => "Tone").Initialize(DateTimeOffset.Now)
            .AddToneAudiometryItems(new[]
            {
                new Tone
                {
                    EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC, ThresholdMethod = ThresholdMethodEnum.Manual,
                    Transducer = TransducerType.TDH39,
                    Thresholds = new[]
                    {
                        new Threshold { Frequency = 1000, Intensity = 35, Status = ToneAudiometryStatus.Heard },
                        new Threshold { Frequency = 4000, Intensity = 90, Status = ToneAudiometryStatus.NotHeard }
                    }
                }
            }).GetTestData();

        /// <summary>
        /// The right ear carries curve points, an ipsilateral reflex and a contralateral decay. The
        /// left ear has only summary values, with the pressure 10 that the writer test reads back.
        /// </summary>
        internal static ITestData TympanogramWithReflexes() => new ImpedanceBuilder(t => "Impedance").Initialize(DateTimeOffset.Now)
            .AddTympanogramItems(new[]
            {
                new Tympanogram { EarSide = EarSide.Right, Frequency = 226, Compliance = 0.8, Pressure = -20, ChannelVolume = 1.2,
                    XAxisData = new[] { -200d, 0d, 200d }, YAxisData = new[] { 0.2, 0.8, 0.3 } },
                new Tympanogram { EarSide = EarSide.Left, Frequency = 226, Compliance = 0.5, Pressure = 10, ChannelVolume = 1.0 }
            })
            .AddReflexItems(new[] { new Reflex { EarSide = EarSide.Right, Mode = ReflexMode.IPSI, StimulusType = StimulusType.PureTone, Frequency = 1000, Level = 95 } })
            .AddReflexDecayItems(new[] { new ReflexDecay { EarSide = EarSide.Right, Mode = ReflexMode.CONTRA, Frequency = 500, Level = 100 } })
            .GetTestData();

        [Fact]
        public void ToneAudiogramAndTympanogramWithReflexes_BecomeHostXml()
        {
            // Encoding.GetString keeps a byte-order mark as the character U+FEFF, which
            // XDocument.Parse does not accept before the root element, so it is trimmed off.
            var audiogram = XDocument.Parse(System.Text.Encoding.UTF8.GetString(new DratelioToNoahConverter<HIMSAAudiometricStandard>()
                .Convert(ToneAudiogram().Get<IAudiometryMeasurements>()).ToByteArray()).TrimStart('\uFEFF'));
            var right = TympanogramWithReflexes().Get<IImpedanceMeasurements>();
            var impedance = XDocument.Parse(System.Text.Encoding.UTF8.GetString(new DratelioToNoahConverter<AcousticImpedanceCompleteMeasurement>()
                .Convert(right).ToByteArray()).TrimStart('\uFEFF'));

            var threshold = audiogram.Root.Element(Audiogram + "ToneThresholdAudiogram");
            // Air conduction on the right ear is expected as AirConductorRight, and the transducer
            // keeps its name.
            Assert.Equal("AirConductorRight", threshold.Element(Audiogram + "AudMeasurementConditions").Element(Audiogram + "StimulusSignalOutput").Value);
            Assert.Equal("TDH39", threshold.Element(Audiogram + "AudMeasurementConditions").Element(Audiogram + "StimulusTransducerType").Value);
            // Heard points are expected with status Normal and not-heard points with NoResponse.
            Assert.Equal(new[] { "1000|35|Normal", "4000|90|NoResponse" }, threshold.Elements(Audiogram + "TonePoints").Select(p =>
                $"{p.Element(Audiogram + "StimulusFrequency").Value}|{p.Element(Audiogram + "StimulusLevel").Value}|{p.Element(Audiogram + "TonePointStatus").Value}"));

            var tympanograms = impedance.Root.Elements(Impedance + "TympanogramTest").ToArray();
            // One TympanogramTest is expected per ear.
            Assert.Equal(2, tympanograms.Length);
            Assert.Equal("-20", tympanograms[0].Element(Impedance + "Pressure").Value);
            // Compliance 0.8 is expected as 80 in millimho, that is, the value times 100.
            Assert.Equal("80", tympanograms[0].Element(Impedance + "MaximumCompliance").Descendants(Impedance + "ArgumentCompliance1").Single().Value);
            Assert.Equal("MilliMho", tympanograms[0].Element(Impedance + "MaximumCompliance").Descendants(Impedance + "ArgumentUnit1").Single().Value);
            // Three X and Y pairs give three compliance points.
            Assert.Equal(3, tympanograms[0].Descendants(Impedance + "CompliancePoint").Count());

            // The reflexes and the reflex decay both stay in the document.
            var reflexes = impedance.Root.Elements(Impedance + "ReflexTest").Select(r => r.Element(Impedance + "ImpedanceMeasurementCondition")).ToArray();
            // The reflex is expected to carry -20, the right ear's tympanogram pressure, while the
            // decay carries 0.
            Assert.Equal(new[] { "Reflex|1000|95|Ipsilateral|-20", "Decay|500|100|Contralateral|0" }, reflexes.Select(c =>
                $"{c.Element(Impedance + "TestType").Value}|{c.Element(Impedance + "Frequency").Value}|{c.Element(Impedance + "SignalLevel").Value}|" +
                $"{c.Element(Impedance + "SignalOutput").Value}|{c.Element(Impedance + "Pressure").Value}"));
        }

        [Fact]
        public void TympanogramVolumes_AreRoundedToHundredthsForTheHost()
        {
            // 100 * 0.29 is 28.999... in binary floating point.
            var tympanogram = new ImpedanceBuilder(t => "Impedance").Initialize(DateTimeOffset.Now)
                .AddTympanogramItems(new[] { new Tympanogram { EarSide = EarSide.Right, Frequency = 226, Compliance = 0.29, Pressure = -20, ChannelVolume = 0.29 } })
                .GetTestData().Get<IImpedanceMeasurements>();
            // 0.29 only comes out as 29 if the converter rounds, because truncating 28.999...
            // would give 28.
            var impedance = XDocument.Parse(System.Text.Encoding.UTF8.GetString(new DratelioToNoahConverter<AcousticImpedanceCompleteMeasurement>()
                .Convert(tympanogram).ToByteArray()).TrimStart('\uFEFF'));

            var test = impedance.Root.Element(Impedance + "TympanogramTest");
            Assert.Equal("29", test.Element(Impedance + "MaximumCompliance").Descendants(Impedance + "ArgumentCompliance1").Single().Value);
            // Canal volume is expected to be scaled and rounded the same way as compliance.
            Assert.Equal("29", test.Element(Impedance + "CanalVolume").Descendants(Impedance + "ArgumentCompliance1").Single().Value);
        }

        [Fact]
        public void SisiPointWithoutLevel_IsExportedWithoutMaskingLevel()
        {
            var sisi = new AudiometryBuilder(t => "Sisi").Initialize(DateTimeOffset.Now)
                .AddSisiAudiometryItems(new[]
                {
                    new Sisi
                    {
                        EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC,
                        Results = new[]
                        {
                            new Result { Frequency = 1000, Intensity = 70, GivenCount = 20, RecognizedCount = 15 },
                            new Result { Frequency = 4000, GivenCount = 20, RecognizedCount = 0 }
                        }
                    }
                }).GetTestData().Get<IAudiometryMeasurements>();
            var audiogram = XDocument.Parse(System.Text.Encoding.UTF8.GetString(new DratelioToNoahConverter<HIMSAAudiometricStandard>()
                .Convert(sisi).ToByteArray()).TrimStart('\uFEFF'));

            // One point is expected per result, in the same order.
            var points = audiogram.Descendants(Audiogram + "ShortIncrementSensitivityIndexPoints").ToArray();
            Assert.Equal(2, points.Length);
            // The first result's intensity of 70 is written as its MaskingLevel.
            Assert.Equal("70", points[0].Element(Audiogram + "MaskingLevel").Value);
            // The second result has no Intensity set, so its point is expected to have no
            // MaskingLevel element at all.
            Assert.Null(points[1].Element(Audiogram + "MaskingLevel"));
        }

        [Fact]
        public void SpeechAndFreiburgerInOneRecord_AreBothExported()
        {
            // Both records use the same score, so only the record type differs between them.
            Score Score() => new Score { Intensity = 65, Percentage = 80, Status = ToneAudiometryStatus.Heard };
            var speech = new AudiometryBuilder(t => "Speech").Initialize(DateTimeOffset.Now)
                .AddSpeechAudiometryItems(new[]
                {
                    new Speech { EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC, MeasurementType = SubMeasurementTypesEnum.WRS, Scores = new[] { Score() } },
                    new Freiburger { EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC, MeasurementType = SubMeasurementTypesEnum.Freiburg_Speech, Scores = new[] { Score() } }
                }).GetTestData().Get<IAudiometryMeasurements>();
            var audiogram = XDocument.Parse(System.Text.Encoding.UTF8.GetString(new DratelioToNoahConverter<HIMSAAudiometricStandard>()
                .Convert(speech).ToByteArray()).TrimStart('\uFEFF'));

            // The plain word test is written without an auxiliary parameter, the Freiburger test with its own.
            Assert.Equal(new[] { null, "Freiburger" }, audiogram.Root.Elements(Audiogram + "SpeechDiscriminationAudiogram")
                .Select(a => (string)a.Element(Audiogram + "AudMeasurementConditions").Element(Audiogram + "StimulusAuxiliary")));
        }

        [Fact]
        public void NoahWriter_WritesPatientExportWithOneActionPerEarAndAudiogram()
        {
            var database = new VolatileDatabaseService<string>(null).CreateDatabase("volatile");
            var patient = database.CreatePatient("Muster", "Max", new DateTime(1970, 5, 6), "1234");
            var session = patient.GetInstance<ISession>();
            // The audiogram is stored for the right ear and the impedance for both ears, yet the
            // export below expects the impedance split by ear.
            session.CreateTest("Audiogram", EarSideId.Right, StatusId.None, ToneAudiogram().ToBytes());
            session.CreateTest("Impedance", EarSideId.Both, StatusId.None, TympanogramWithReflexes().ToBytes());
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".xml");

            try
            {
                // Write is expected to report success with true.
                Assert.True(new NoahWriter(patient, session).Write(file));

                ExportPatients export;
                // Reading the file back through the ExportPatients class lets the asserts work on
                // typed values instead of raw XML.
                using (var stream = File.OpenRead(file)) export = (ExportPatients)new XmlSerializer(typeof(ExportPatients)).Deserialize(stream);
                var exported = export.Patients.Single();
                // The birth date is expected as year-month-day text, and the patient GUID as the
                // database's UniqueId.
                Assert.Equal(("Max", "Muster", "1970-05-06", patient.UniqueId), (exported.FirstName, exported.LastName, exported.DateofBirth, exported.NOAHPatientGUID));
                // One action for the audiogram, then one per ear for the two-ear impedance record.
                Assert.Equal(new[] { TypeTypeOfDataEnum.Audiogram, TypeTypeOfDataEnum.ImpedanceRight, TypeTypeOfDataEnum.ImpedanceLeft },
                    exported.Actions.Action.Select(a => a.TypeOfData));
                Assert.Equal("35", exported.Actions.Action[0].PublicData.HIMSAAudiometricStandard.ToneThresholdAudiogram[0].TonePoints[0].StimulusLevel.ToString());
                // Both the reflex and the reflex decay are expected as ReflexTest entries in the
                // right-ear action.
                Assert.Equal(2, exported.Actions.Action[1].PublicData.AcousticImpedanceCompleteMeasurement.ReflexTest.Length);
                // The third action holds the left ear, whose tympanogram pressure is 10.
                Assert.Equal(10, exported.Actions.Action[2].PublicData.AcousticImpedanceCompleteMeasurement.TympanogramTest.Single().Pressure);
            }
            finally
            {
                // The finally block removes the temporary file even when an assert fails.
                File.Delete(file);
            }
        }
    }
}
