/*
 * Tests how PatientManager moves patients between a device and the upload dialog, the export file
 * name and report columns derived from a patient, and the log level set from the settings page.
 * The transfer tests wire a TestPatientManager to an Uploader playing the upload dialog, a
 * DeviceStorage or DeviceDestination playing the device, and a Dialogs service that records
 * messages. The in-memory device classes record what the manager removes, adds and reorders, and
 * Uploader records what it is shown, so the assertions can read the manager's steps afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Common.Logging;
using DRATELIO.Common.Logging.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.Database.Adapter.VolatileAdapter;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.GuiViewModels.Pages;
using DRATELIO.GuiViewModels.PatientManagement;
using DRATELIO.GuiViewModels.Printing;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Enums;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    // Only the plain parts of the GUI view models run here: sessions, previews and dialogs use WPF types.
    // The logging page sets the level of the program's log, which CommonLoggingTests writes too.
    [Collection(nameof(MessageLogger))]
    public class Part016Tests
    {
        // The settings pages read the process-wide settings manager; the default one loads WPF types.
        static Part016Tests() => Part006Tests.UseDefaultSettings();

        /// <summary>
        /// Builds a device patient with a fixed first name; the tests tell patients apart by
        /// LastName.
        /// </summary>
        private static DevicePatient Patient(string lastName, string id, Guid uniqueId) =>
            new DevicePatient { LastName = lastName, FirstName = "Max", Id = id, UniqueId = uniqueId };

        /// <summary>
        /// Creates a volatile-database patient with every address field set, wrapped so that the
        /// view model reads them through its Model.
        /// </summary>
        private static PatientViewModel PatientViewModel()
        {
            var database = new VolatileDatabaseService<string>(null).CreateDatabase("volatile");
            var patient = database.CreatePatient("Doe", "Johanna", new DateTime(1980, 1, 2), "4711");
            patient.Address = "Main Street 1";
            patient.City = "Springfield";
            patient.State = "IL";
            patient.ZipCode = "62701";
            return new DatabasePatientViewModel(patient, database);
        }

        [Fact]
        public async Task UploadToPatientStorage_RemovesAddsAndReordersOnlyTheChangedPatients()
        {
            var kept = Patient("Kept", "1", Guid.NewGuid());
            var dropped = Patient("Dropped", "2", Guid.NewGuid());
            // The storage starts with Dropped before Kept, the order in which the uploader is
            // expected to be shown them.
            var storage = new DeviceStorage { Patients = { dropped, kept } };
            // Patients without unique id are told apart by name and id.
            var added = Patient("Added", "3", Guid.Empty);
            // Kept is chosen as a new object with the same UniqueId, so the test expects it to be
            // matched to the stored one rather than removed and added again.
            var uploader = new Uploader { Chosen = new List<IDevicePatient> { Patient("Kept", "1", kept.UniqueId), added } };
            var manager = new TestPatientManager(uploader, new Dialogs());

            Assert.Equal(TransferStatus.Completed, await manager.UploadTo(storage));

            // The uploader is expected to be shown the very objects read from the storage, before
            // the user's choice is taken.
            Assert.Equal(new IDevicePatient[] { dropped, kept }, uploader.Shown);
            Assert.Equal(new[] { "Dropped" }, storage.Removed.Select(p => p.LastName));
            Assert.Equal(new[] { "Added" }, storage.Added.Select(p => p.LastName));
            // After the removal and the addition, the reorder is expected to leave the chosen
            // order: Kept, then Added.
            Assert.Equal(new[] { "Kept", "Added" }, storage.Patients.Select(p => p.LastName));
        }

        [Fact]
        public async Task Transfer_PutsTheWholeListOrStopsWhenCanceledOrTheDeviceDoesNotAnswer()
        {
            var destination = new DeviceDestination();
            var uploader = new Uploader { Chosen = new List<IDevicePatient> { Patient("A", "1", Guid.NewGuid()), Patient("B", "2", Guid.NewGuid()) } };
            var dialogs = new Dialogs();
            var manager = new TestPatientManager(uploader, dialogs);

            // A plain destination has no remove or add, so the whole chosen list is expected to
            // replace its patients through PutDevicePatientsAsync.
            Assert.Equal(TransferStatus.Completed, await manager.UploadTo(destination));
            Assert.Equal(new[] { "A", "B" }, destination.Patients.Select(p => p.LastName));

            // A null choice is how Uploader reports a canceled dialog.
            uploader.Chosen = null;
            Assert.Equal(TransferStatus.Canceled, await manager.UploadTo(destination));

            // GetDevicePatientsAsync of this storage throws TimeoutException.
            var unreachable = new DeviceStorage { IsUnreachable = true };
            Assert.Equal(TransferStatus.Failed, await manager.UploadTo(unreachable));
            Assert.Equal(TransferStatus.Failed, await manager.DownloadFrom(unreachable));
            // Each failed transfer, upload and download, is expected to show exactly one message
            // naming the storage.
            Assert.Equal(2, dialogs.Messages.Count(m => m.Contains(unreachable.Name)));
        }

        [Fact]
        public void PatientValues_GiveTheExportFileNameAndTheReportColumns()
        {
            var patientViewModel = PatientViewModel();

            // The parts are LastName, the first three letters of FirstName, the birth date as
            // yyyyMMdd and the patient id, joined by "_": Doe_Joh_19800102_4711.pdf.
            var parts = new[] { FileNamePartEnum.LastName, FileNamePartEnum.FirstName3, FileNamePartEnum.DateOfBirth, FileNamePartEnum.PatientId };
            Assert.Equal("Doe_Joh_19800102_4711.pdf", parts.ToFileName("_", ".pdf", patientViewModel));
            // With no parts at all, the name "Export" is expected with the given extension.
            Assert.Equal("Export.xml", new FileNamePartEnum[0].ToFileName("_", ".xml", patientViewModel));

            var reportSettings = new ReportSettings
            {
                PatientInformationItems = new[] { PatientInfoItemEnum.ID, PatientInfoItemEnum.Address, PatientInfoItemEnum.CityStateZip, PatientInfoItemEnum.ZipCity, PatientInfoItemEnum.None }
            };
            // Of the five items, ID and Address are expected in the left column and both city
            // lines in the right; None gives no value and no label, so the right side has two
            // labels.
            var generalInfo = new GeneralInfoViewModel(patientViewModel, reportSettings);
            Assert.Equal(new[] { "4711", "Main Street 1" }, generalInfo.LeftPatientInfoValues);
            Assert.Equal(new[] { "Springfield, IL 62701", "62701 Springfield" }, generalInfo.RightPatientInfoValues);
            Assert.Equal(2, generalInfo.RightPatientInfoLabels.Length);
        }

        [Fact]
        public async Task LoggerSettingsPage_SavedLevelAppliesToTheProgramsLogFromThenOn()
        {
            // The log file as the program adds it at start, and the logging page as the settings menu makes it.
            var dir = Path.Combine(Path.GetTempPath(), "DRATELIO.Tests", Guid.NewGuid().ToString("N"));
            MessageLogger.Instance.AddWriter(LogFileWriter.Create(dir, "Module.log", LogLevel.Info));
            // The page edits the process-wide LoggerSettings, which the assertion below reads
            // again; null is passed as the second argument.
            var page = new LoggerSettingsPageViewModel(SettingsManager.Get<LoggerSettings>(), null);

            // Setting the level alone changes nothing: the debug entry logged before Save must be
            // missing from the file, since the writer starts at Info.
            page.ThresholdLevel = ThresholdLevelEnum.Heavy;
            MessageLogger.Log(LogLevel.Debug, GetType(), "debug entry before saving");
            // From Save on, Heavy lets debug and trace entries through.
            page.Save();
            MessageLogger.Log(LogLevel.Debug, GetType(), "debug entry at heavy");
            MessageLogger.Log(LogLevel.Trace, GetType(), "trace entry at heavy");
            // Medium is expected to keep debug entries and drop trace ones.
            page.ThresholdLevel = ThresholdLevelEnum.Medium;
            page.Save();
            MessageLogger.Log(LogLevel.Debug, GetType(), "debug entry at medium");
            MessageLogger.Log(LogLevel.Trace, GetType(), "trace entry at medium");
            // Normal drops debug entries but keeps info ones.
            page.ThresholdLevel = ThresholdLevelEnum.Normal;
            page.Save();
            MessageLogger.Log(LogLevel.Debug, GetType(), "debug entry at normal");
            MessageLogger.Log(LogLevel.Info, GetType(), "info entry at normal");
            // Shutting the writers down flushes the log before the file is read.
            await MessageLogger.Instance.ShutdownWritersAsync();

            var text = File.ReadAllText(Path.Combine(dir, "Module.log"));
            // The last saved level stays in the shared settings.
            Assert.Equal(ThresholdLevelEnum.Normal, SettingsManager.Get<LoggerSettings>().ThresholdLevel);
            Assert.Contains("debug entry at heavy", text);
            Assert.Contains("trace entry at heavy", text);
            Assert.Contains("debug entry at medium", text);
            Assert.Contains("info entry at normal", text);
            Assert.DoesNotContain("before saving", text);
            Assert.DoesNotContain("trace entry at medium", text);
            Assert.DoesNotContain("debug entry at normal", text);
        }

        /// <summary>
        /// Sets the patient directly as the Model of a PatientViewModel, with null for the base's
        /// second argument.
        /// </summary>
        private class DatabasePatientViewModel : PatientViewModel
        {
            public DatabasePatientViewModel(IPatient patient, IModuleDatabase database) : base(database, null)
            {
                Model = patient;
            }
        }

        /// <summary>
        /// A plain data holder that does not override Equals, so list lookups such as Contains
        /// compare references.
        /// </summary>
        private class DevicePatient : IDevicePatient
        {
            public DateTime BirthDate { get; set; }
            public string Id { get; set; }
            public string FirstName { get; set; }
            public string LastName { get; set; }
            public IReadOnlyList<ITestData> TestDataList { get; } = new List<ITestData>();
            public Guid UniqueId { get; set; }
        }

        private class DeviceDestination : IDevicePatientDestination
        {
            public List<IDevicePatient> Patients { get; } = new List<IDevicePatient>();
            public string Name => "Destination";
            public int MaxCapacity => 10;
            public bool SupportsId => true;

            public Task<bool> CheckForResponse() => Task.FromResult(true);

            /// <summary>
            /// Replaces the whole list with the given patients and reports success.
            /// </summary>
            public Task<bool> PutDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
            {
                Patients.Clear();
                Patients.AddRange(devicePatients);
                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Adds the storage operations on top of DeviceDestination; each operation records its
        /// input and succeeds, except reading when IsUnreachable is set.
        /// </summary>
        private class DeviceStorage : DeviceDestination, IDevicePatientStorage
        {
            public bool IsUnreachable { get; set; }
            public List<IDevicePatient> Removed { get; } = new List<IDevicePatient>();
            public List<IDevicePatient> Added { get; } = new List<IDevicePatient>();
            /// <summary>
            /// Hides the base Name, so code typed as DeviceStorage gets "Storage", the name the
            /// failure test looks for in the messages.
            /// </summary>
            public new string Name => "Storage";

            /// <summary>
            /// Throws during the call itself when unreachable; otherwise it returns a copy, so
            /// later changes to Patients do not change what the caller read.
            /// </summary>
            public Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(bool includeMeasurements, IProgress<double?> progress = null) =>
                IsUnreachable ? throw new TimeoutException() : Task.FromResult<IEnumerable<IDevicePatient>>(Patients.ToList());

            public Task<bool> AddDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
            {
                Added.AddRange(devicePatients);
                Patients.AddRange(devicePatients);
                return Task.FromResult(true);
            }

            public Task<bool> RemoveDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
            {
                Removed.AddRange(devicePatients);
                // RemoveAll with Contains drops the given patients, compared by reference.
                Patients.RemoveAll(devicePatients.Contains);
                return Task.FromResult(true);
            }

            public Task<bool> ReorderDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
            {
                // Sorts by each last name's index in the given order, and a name missing from that
                // order gets -1 and moves to the front. For example, with the order Kept, Added,
                // the list Added, Kept becomes Kept, Added.
                var order = devicePatients.Select(p => p.LastName).ToList();
                Patients.Sort((p1, p2) => order.IndexOf(p1.LastName).CompareTo(order.IndexOf(p2.LastName)));
                return Task.FromResult(true);
            }

            /// <summary>
            /// Accepts the call and changes nothing.
            /// </summary>
            public Task<bool> RemoveAllPatientSessionsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null) => Task.FromResult(true);
        }

        // The upload dialog: shows the patients on the device and returns the list the user chose (null when canceled).
        private class Uploader : IDevicePatientSource, IDevicePatientDestination
        {
            /// <summary>
            /// This is the user's choice; null makes the manager report Canceled.
            /// </summary>
            public List<IDevicePatient> Chosen { get; set; }
            /// <summary>
            /// Holds everything put into the dialog, in order.
            /// </summary>
            public List<IDevicePatient> Shown { get; } = new List<IDevicePatient>();
            public string Name => "Upload";
            public int MaxCapacity => 10;
            public bool SupportsId => true;

            public Task<bool> CheckForResponse() => Task.FromResult(true);

            /// <summary>
            /// Returns Chosen as it is, null included.
            /// </summary>
            public Task<IEnumerable<IDevicePatient>> GetDevicePatientsAsync(bool includeMeasurements, IProgress<double?> progress = null) =>
                Task.FromResult<IEnumerable<IDevicePatient>>(Chosen);

            public Task<bool> PutDevicePatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null)
            {
                Shown.AddRange(devicePatients);
                return Task.FromResult(true);
            }
        }

        /// <summary>
        /// Gives no patients (null) and reports every put as failed; it fills PatientManager's
        /// second type parameter.
        /// </summary>
        private class Downloader : IPatientStorage
        {
            public Task<IEnumerable<TransferablePatientViewModel>> GetPatientsAsync(IEnumerable<IDevicePatient> devicePatients, IProgress<double?> progress = null) =>
                Task.FromResult<IEnumerable<TransferablePatientViewModel>>(null);

            public Task<bool> PutPatientsAsync(IEnumerable<PatientViewModel> patients, IProgress<double?> progress = null) => Task.FromResult(false);
        }

        private class TestPatientManager : PatientManager<Uploader, Downloader>
        {
            public TestPatientManager(Uploader uploader, IDialogService dialogService) : base(uploader, new Downloader(), dialogService)
            {
            }

            /// <summary>
            /// Overrides the download progress mapper with one built over the manager's Progress;
            /// the three 1 arguments are passed as they stand.
            /// </summary>
            protected override ProgressMapper DownloadProgressMapper => new ProgressMapper(Progress, 1, 1, 1);
        }

        private class Dialogs : IDialogService
        {
            /// <summary>
            /// Keeps every message shown, so the failure test can count those that name the
            /// storage.
            /// </summary>
            public List<string> Messages { get; } = new List<string>();
            public bool IsPrompting => false;

            /// <summary>
            /// Records the message and answers with the caller's fallback response.
            /// </summary>
            public PromptResponse ShowMessage(string message, string caption, PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None)
            {
                Messages.Add(message);
                return fallbackResponse;
            }

            /// <summary>
            /// Works the same as ShowMessage, wrapped in a completed task.
            /// </summary>
            public Task<PromptResponse> ShowMessageAsync(string message, string caption, PromptButtons buttons, PromptImage image, PromptResponse fallbackResponse = PromptResponse.None) =>
                Task.FromResult(ShowMessage(message, caption, buttons, image, fallbackResponse));

            public void HideMessage()
            {
            }

            public void ShowProgressValue(object actuator, double value)
            {
            }

            public void ShowProgressIndeterminate(object actuator)
            {
            }

            public void HideProgress(object actuator, int delay = 0)
            {
            }

            public void ShowProcessingIndicator(object actuator)
            {
            }

            public void HideProcessingIndicator(object actuator, int delay = 0)
            {
            }

            /// <summary>
            /// Both pickers report no selection and a null path.
            /// </summary>
            public bool SelectFile(FileDialogSettings dialogSettings, out string filePath)
            {
                filePath = null;
                return false;
            }

            public bool SelectDirectory(DirectoryDialogSettings dialogSettings, out string directoryPath)
            {
                directoryPath = null;
                return false;
            }
        }
    }
}
