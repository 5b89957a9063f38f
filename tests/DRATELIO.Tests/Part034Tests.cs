/*
 * Checks how records are classified by measurement type, filter type and category, and how mixed
 * records are split and OAE records named. It also covers the device capability table and error
 * texts, and the prompting path through the shared fake dialog service. The remaining tests cover
 * the update check against a local feed directory, the two Noah exporters, and, in a second class
 * on the device collection, how stored serial numbers and linked devices are kept. Helper methods
 * build small records of each kind with the same creation time and a device.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;
using DRATELIO.Common.AutoUpdate.Common.Enums;
using DRATELIO.Common.AutoUpdateService;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Common.TestData.Oae;
using DRATELIO.Communication.Class;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.Hardware.DeviceManagement;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Exporting;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    // DialogHandler holds a process-wide dialog service, so it is set up once for this class.
    [Collection(nameof(Part034Tests))]
    public class Part034Tests : IDisposable
    {
        /// <summary>
        /// One creation time is shared by every record the helpers build.
        /// </summary>
        private static readonly DateTimeOffset Created = new DateTimeOffset(2023, 6, 7, 9, 30, 0, TimeSpan.Zero);
        /// <summary>
        /// Static so the static constructor can register it once, and so every test reads the
        /// dialogs and counts it has recorded.
        /// </summary>
        private static readonly FakeDialogService Dialogs = new FakeDialogService();
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own folder, and Dispose
        /// deletes it.
        /// </summary>
        private readonly string m_directory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"))).FullName;

        static Part034Tests()
        {
            // The same fake is passed for both arguments, so it both shows messages and counts
            // pauses and resumes.
            DialogHandler.Setup(Dialogs, Dialogs);
        }

        public void Dispose() => Directory.Delete(m_directory, true);

        private static DeviceInformation Device(DeviceEnum device, string serialNumber) => new DeviceInformation { Id = device, SerialNumber = serialNumber };

        /// <summary>
        /// One right-ear air-conduction tone is added per method given, each with one heard
        /// threshold at 1000.
        /// </summary>
        private static ITestData Audiometry(DeviceEnum device, params ThresholdMethodEnum[] methods)
        {
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(Created).AddDeviceInformation(Device(device, "A-1"));
            builder.AddToneAudiometryItems(methods.Select(m => new Tone
            {
                EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC, ThresholdMethod = m,
                Thresholds = new[] { new Threshold { Frequency = 1000, Intensity = 20, Status = ToneAudiometryStatus.Heard } }
            }).ToArray());
            return builder.GetTestData();
        }

        /// <summary>
        /// The tympanogram frequency and whether a reflex is present decide the filter type.
        /// </summary>
        private static ITestData Impedance(double frequency, bool withReflex)
        {
            var builder = new TestDataBuilder(_ => "Impedance");
            builder.Initialize<IImpedanceMeasurements>(Created).AddDeviceInformation(Device(DeviceEnum.touchTymp, "T-1"));
            builder.AddTympanogramItems(new[] { new Tympanogram { EarSide = EarSide.Right, Frequency = frequency } });
            if (withReflex)
            {
                builder.AddReflexItems(new[] { new Reflex { EarSide = EarSide.Right, Mode = ReflexMode.IPSI } });
            }
            return builder.GetTestData();
        }

        private static ITestData Oae(OaeProtocolType protocol, bool modified)
        {
            var builder = new TestDataBuilder(_ => "Oae");
            builder.Initialize<IOaeMeasurements>(Created).AddDeviceInformation(Device(DeviceEnum.EroScan, "E-1"));
            builder.AddOaeItems(new[] { new OtoacousticEmission { EarSide = EarSide.Left, Type = OaeSimpleType.DP, ProtocolType = protocol, IsProtocolModified = modified } });
            return builder.GetTestData();
        }

        /// <summary>
        /// Each call creates a new database.
        /// </summary>
        private static IModuleDatabase NewDatabase() => new VolatileDatabaseService<string>(null).CreateDatabase("volatile");

        [Fact]
        public void TestData_IsClassifiedByMeasurementType_FilterType_AndCategory()
        {
            var tympReflex = Impedance(1000, true);
            var tympanogram = Impedance(678, false);
            var oae = Oae(OaeProtocolType.NHS_17s, true);
            var tone = Audiometry(DeviceEnum.MA28, ThresholdMethodEnum.Manual);

            // A 1000 tympanogram with a reflex is classed as TympReflex1000Hz; a 678 tympanogram
            // alone, below, as Tympanometry678Hz.
            Assert.Equal((MeasurementTypeEnum.TympReflex, MeasurementFilterTypeEnum.TympReflex1000Hz, MeasurementCategory.Impedance),
                (tympReflex.GetMeasurementType(), tympReflex.GetMeasurementFilterType(), tympReflex.GetMeasurementCategory()));
            Assert.Equal((MeasurementTypeEnum.Tympanometry, MeasurementFilterTypeEnum.Tympanometry678Hz),
                (tympanogram.GetMeasurementType(), tympanogram.GetMeasurementFilterType()));
            // A modified NHS_17s protocol gives the NHS17sModified filter type and the DpOae
            // category.
            Assert.Equal((MeasurementTypeEnum.OtoacousticEmission, MeasurementFilterTypeEnum.NHS17sModified, MeasurementCategory.DpOae),
                (oae.GetMeasurementType(), oae.GetMeasurementFilterType(), oae.GetMeasurementCategory()));
            Assert.Equal((MeasurementTypeEnum.ToneAudiometry, MeasurementFilterTypeEnum.ToneAudiometryManual, MeasurementCategory.Audiometry),
                (tone.GetMeasurementType(), tone.GetMeasurementFilterType(), tone.GetMeasurementCategory()));
            Assert.Equal(MeasurementCategory.Impedance, MeasurementTypeEnum.TympReflex.ToMeasurementCategory());
        }

        [Fact]
        public void MixedManualAndAutomaticTone_HasNoSingleFilterType_AndIsSplitInTwo()
        {
            var mixed = Audiometry(DeviceEnum.MA28, ThresholdMethodEnum.Manual, ThresholdMethodEnum.Automatic);

            // A record with both threshold methods has no single filter type and throws.
            Assert.Throws<InvalidOperationException>(() => mixed.GetMeasurementFilterType());
            // Distinct splits the record into one part per method, manual first and automatic
            // second.
            Assert.Equal(new[] { MeasurementFilterTypeEnum.ToneAudiometryManual, MeasurementFilterTypeEnum.ToneAudiometryAutomatic },
                mixed.Distinct().Select(t => t.GetMeasurementFilterType()));
        }

        [Fact]
        public void ToneWithSpeech_IsSplitIntoToneAndSpeech()
        {
            var builder = new TestDataBuilder(_ => "Tone");
            builder.Initialize<IAudiometryMeasurements>(Created).AddDeviceInformation(Device(DeviceEnum.MA42, "A-1"));
            builder.AddToneAudiometryItems(new[] { new Tone { EarSide = EarSide.Right, ConductionTypes = ConductionTypes.AC, ThresholdMethod = ThresholdMethodEnum.Manual } });
            builder.AddSpeechAudiometryItems(new[] { new Speech { EarSide = EarSide.Right } });

            var parts = builder.GetTestData().Distinct().ToList();

            Assert.Equal(new[] { MeasurementTypeEnum.ToneAudiometry, MeasurementTypeEnum.SpeechAudiometry }, parts.Select(t => t.GetMeasurementType()));
            // The speech part carries no tone audiometries; its ToneAudiometries is null.
            Assert.Null(parts[1].Get<IAudiometryMeasurements>().ToneAudiometries);
        }

        [Fact]
        public void OaeTestData_IsNamedAfterItsProtocol()
        {
            var hs = LanguageReader.Instance.GetString(StringIDEnum.TEXT_HS);

            // A modified protocol puts an asterisk where the unmodified name has a space.
            Assert.Equal("DP*2.0 - 5.0", Oae(OaeProtocolType.DP2To5, true).GetName());
            Assert.Equal("DP 2.0 - 5.0", Oae(OaeProtocolType.DP2To5, false).GetName());
            // The DP4s name is followed by the localized TEXT_HS string.
            Assert.Equal("DP 4" + hs, Oae(OaeProtocolType.DP4s, false).GetName());
            Assert.Equal("TE 0.7 - 4.0", OaeProtocolType.TE0Dot7To4.ToProtocolName(false));
            // The Custom protocol has no name and gives an empty string.
            Assert.Equal(string.Empty, OaeProtocolType.Custom.ToProtocolName(false));
        }

        [Fact]
        public void DeviceCapabilityTable_AnswersPerDevice_AndRejectsTheGenerator()
        {
            Assert.False(DeviceEnum.MA28.SuppliesSerialNumber());
            Assert.True(DeviceEnum.EroScan.SuppliesSerialNumber());
            Assert.Equal(("MA", "ME"), (DeviceEnum.MA42.SerialNumberPrefix(), DeviceEnum.EroScan.SerialNumberPrefix()));
            Assert.Equal(MeasurementTypeEnum.OtoacousticEmission, DeviceEnum.EroScan.DefaultMeasurementType());
            Assert.Equal(MeasurementTypeEnum.Tympanometry, DeviceEnum.touchTymp.DefaultMeasurementType());
            // The generator and MB11 fail in different ways: the generator throws
            // InvalidEnumArgumentException, MB11 ArgumentOutOfRangeException.
            Assert.Throws<InvalidEnumArgumentException>(() => DeviceEnum.TestDataGenerator.SuppliesSerialNumber());
            Assert.Throws<ArgumentOutOfRangeException>(() => DeviceEnum.MB11.SuppliesSerialNumber());
        }

        [Fact]
        public void Translator_GivesTheErrorText_ForCodesThatHaveOne()
        {
            var translator = new Translator(LanguageReader.Instance);

            Assert.Equal(LanguageReader.Instance.GetString(StringIDEnum.Error_FS01), translator.GetErrorCodeMessage(ErrorEnum.FS01));
            Assert.NotEmpty(translator.GetErrorCodeMessage(ErrorEnum.FS01));
            // Undefined gives an empty string rather than an exception.
            Assert.Equal(string.Empty, translator.GetErrorCodeMessage(ErrorEnum.Undefined));
        }

        [Fact]
        public async Task PromptUserAndLogError_ShowsTheErrorWithOk_WhilePausingTheDispatcher()
        {
            // The fake returns whatever Response holds, so the prompt's answer is set here.
            Dialogs.Response = PromptResponse.Ok;

            var response = await DialogHandler.PromptUserAndLogErrorAsync(this, ErrorEnum.FS01, new IOException("disk"), "Could not save.");

            Assert.Equal(PromptResponse.Ok, response);
            // The given text is the message and the error-code text is the caption, shown with an
            // Ok button and the error image.
            Assert.Equal(("Could not save.", new Translator(LanguageReader.Instance).GetErrorCodeMessage(ErrorEnum.FS01), PromptButtons.Ok, PromptImage.Error),
                Dialogs.Shown.Last());
            Assert.Equal((1, 1), (Dialogs.Pauses, Dialogs.Resumes));
        }

        [Fact]
        public async Task UpdateCheck_FindsOnlyANewerReleaseInTheLocalFeed()
        {
            // As AutoUpdateViewModel asks it, for the running product in the production environment.
            var feed = Directory.CreateDirectory(Path.Combine(m_directory, "Prod")).FullName;
            // The version of the running product names the feed file, so the test follows whatever
            // version is built.
            var version = Version.Parse(ApplicationInfo.ProductVersion);
            // A release of the same version is placed in the feed; it must not count as an update.
            File.WriteAllText(Path.Combine(feed, $"{ApplicationInfo.ProductName} {version}.msi"), "running");
            // The variable points at the parent of the Prod folder; the check for
            // Environments.Prod looks in that subfolder.
            Environment.SetEnvironmentVariable(AutoUpdateService.FeedDirectoryVariable, m_directory);
            try
            {
                var updater = new AutoUpdater();
                Assert.False(await updater.CheckUpdate(Environments.Prod));

                // A file with the next major version must be found as an update.
                File.WriteAllText(Path.Combine(feed, $"{ApplicationInfo.ProductName} {new Version(version.Major + 1, 0)}.msi"), "newer");
                Assert.True(await updater.CheckUpdate(Environments.Prod));
            }
            finally
            {
                // The variable is cleared even after a failure, so later tests do not read this
                // feed.
                Environment.SetEnvironmentVariable(AutoUpdateService.FeedDirectoryVariable, null);
            }
        }

        [Fact]
        public void NoahExporter_WritesThroughTheHostsWriter_AndRethrowsItsFailure()
        {
            var patient = NewDatabase().CreatePatient("Muster", "Erika", new DateTime(1980, 3, 15), "4711");
            var session = patient.GetInstance<ISession>();
            var written = new List<string>();

            // The writer factory gets the patient and session, and the fake records the last name
            // with the target it was asked to write.
            Assert.True(new NoahExporter((p, s) => new FakeWriter(t => written.Add($"{p.LastName}:{t}"))).Export("target", patient, session));
            Assert.Equal(new[] { "Muster:target" }, written);
            // When the writer throws IOException, Export lets it through instead of returning
            // false.
            Assert.Throws<IOException>(() => new NoahExporter((p, s) => new FakeWriter(t => throw new IOException())).Export("target", patient, session));
        }

        [Fact]
        public void ContingencyNoahExporter_WritesXmlInsteadOfTheWriter_WhenOaeDataIsPresent()
        {
            var patient = NewDatabase().CreatePatient("Muster", "Erika", new DateTime(1980, 3, 15), "4711");
            var session = patient.GetInstance<ISession>();
            var target = Path.Combine(m_directory, "Noah.xml");
            var written = new List<string>();
            // The same factory serves both exports, so written shows how often the writer was
            // used.
            Func<IPatient, ISession, IWriter<string>> writer = (p, s) => new FakeWriter(written.Add);

            // With audiometry only, the writer receives the target path and no file is created
            // there.
            Assert.True(new ContingencyNoahExporter(writer, () => new[] { Audiometry(DeviceEnum.MA28, ThresholdMethodEnum.Manual) }).Export(target, patient, session));
            Assert.Equal(new[] { target }, written);
            Assert.False(File.Exists(target));

            // With OAE data, XML is written to the target, and written still holds only the entry
            // from the first export.
            Assert.True(new ContingencyNoahExporter(writer, () => new[] { Oae(OaeProtocolType.DP4s, false) }).Export(target, patient, session));
            Assert.Single(written);
            Assert.Equal("Muster", XDocument.Load(target).Root.Element("LastName").Value);
        }

        /// <summary>
        /// Records every message and returns Response, never reports a prompt in progress, and
        /// counts calls to Pause and Resume.
        /// </summary>
        private class FakeDialogService : IMessageDialogService, IStoppable
        {
            public PromptResponse Response { get; set; }
            public List<(string, string, PromptButtons, PromptImage)> Shown { get; } = new List<(string, string, PromptButtons, PromptImage)>();
            public int Pauses { get; private set; }
            public int Resumes { get; private set; }
            public bool IsPrompting => false;

            public PromptResponse ShowMessage(string message, string caption, PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None)
            {
                Shown.Add((message, caption, buttons, image));
                return Response;
            }

            /// <summary>
            /// The async form calls the sync one, so both record the message in Shown.
            /// </summary>
            public Task<PromptResponse> ShowMessageAsync(string message, string caption, PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None) =>
                Task.FromResult(ShowMessage(message, caption, buttons, image, fallbackResponse));

            public void HideMessage()
            {
            }

            /// <summary>
            /// Only the counts are kept; the caller information is ignored.
            /// </summary>
            public void Pause(string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0) => Pauses++;

            public void Resume(string memberName = "", string sourceFilePath = "", int sourceLineNumber = 0) => Resumes++;
        }

        private class FakeWriter : IWriter<string>
        {
            private readonly Action<string> m_write;

            public FakeWriter(Action<string> write)
            {
                m_write = write;
            }

            /// <summary>
            /// Passes the target to the action and always reports success; an exception from the
            /// action reaches the caller.
            /// </summary>
            public bool Write(string target)
            {
                m_write(target);
                return true;
            }
        }
    }

    // The simulated USB bus and the devices on it are machine-wide, so this runs in the device tests' collection.
    [Collection(nameof(Part009Tests))]
    public class Part034DeviceTests
    {
        static Part034DeviceTests()
        {
            // The data directory is set only when it is not already set, so a value from outside
            // is kept.
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DRATELIO_DATA_DIR")))
                Environment.SetEnvironmentVariable("DRATELIO_DATA_DIR", Path.Combine(Path.GetTempPath(), "DRATELIO.Tests"));
            Part006Tests.UseDefaultSettings();
        }

        [Fact]
        public void SettingsHandlingDecorator_FillsTheStoredSerialNumber_AndMarksTheLinkedDevice()
        {
            // As the Sessions program joins them; its settings list every device once (Migrate on load).
            var settings = SettingsManager.Get<GeneralSettings>();
            // Migrate gives every device one entry, so the PilotTest entry exists before its
            // serial number is set.
            settings.Migrate();
            settings.DeviceInfoItems.SetSerialNumber(DeviceEnum.PilotTest, "PT-7");
            // A using declaration, so the manager is disposed at the end of the test.
            using var manager = new SettingsHandlingDecorator(new SingleDeviceManager(new[] { DeviceEnum.AVANT }));
            var device = manager.GetDevice(DeviceEnum.AVANT);
            // The AVANT device takes the serial number stored for PilotTest.
            Assert.Equal("PT-7", device.DeviceInformation.SerialNumber);

            // The device is activated before the simulated plug and unplug, which mark the
            // PilotTest entry as linked.
            device.Activate();
            UsbBus.Plug(0x0EEA, 0x101B, "P-7");
            UsbBus.Unplug(0x101B, "P-7");

            Assert.True(settings.DeviceInfoItems.Single(d => d.Type == DeviceEnum.PilotTest).WasLinked);
        }
    }
}
