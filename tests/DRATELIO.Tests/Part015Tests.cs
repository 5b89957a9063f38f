/*
 * Runs the database patient browser against an ADI database. Searching by term fills
 * SuggestedPatients, selecting and deselecting raise PatientSelected, and searching by unique id
 * raises PatientFound with whether that patient exists. Results arrive asynchronously, so the
 * tests either poll with WaitUntil or await TaskCompletionSources, each with a ten-second limit.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using DRATELIO.Database.Adapter.AdiAdapter;
using DRATELIO.DataManagement.Class;
using DRATELIO.DataManagement.Enums;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GeneralViewLib.PatientManagement.ViewModels;
using OtoAccess.Echo.Database;
using SELDAVEX.Common.DatabaseInterface;
using Xunit;

namespace DRATELIO.Tests
{
    // 015 is WPF; only the database patient browser of the download dialog (assigning a device patient
    // to a database patient) runs here.
    [Collection("Host stand-ins")]
    public class Part015Tests
    {
        // The stand-in ADI host keeps its patients across connections; these tests start from an empty host.
        public Part015Tests() => EchoHost.Patients.Clear();

        /// <summary>
        /// Builds a fresh ADI database with one audiometry module and three saved patients, Meyer,
        /// Maier and Schulz.
        /// </summary>
        private static IModuleDatabase Database()
        {
            var modules = new[] { new KeyValuePair<Guid, MeasurementCategory>(Guid.NewGuid(), MeasurementCategory.Audiometry) };
            var database = new AdiProxyService<string>(Guid.NewGuid().ToString(), modules, null).CreateDatabase("adi");
            foreach (var (last, first, ssn) in new[] { ("Meyer", "Anna", "A1"), ("Maier", "Bert", "B2"), ("Schulz", "Carl", "C3") })
                database.CreatePatient(last, first, new DateTime(1980, 1, 2), ssn).SaveSync();
            return database;
        }

        /// <summary>
        /// Polls every 10 ms and gives up silently after 10 seconds; the assertion that follows
        /// then reports the timeout as a failure.
        /// </summary>
        private static async Task WaitUntil(Func<bool> condition)
        {
            var stopwatch = Stopwatch.StartNew();
            while (!condition() && stopwatch.Elapsed < TimeSpan.FromSeconds(10))
                await Task.Delay(10);
        }

        [Fact]
        public async Task PatientBrowser_SuggestsThePatientsOfTheLatestSearchTermAndHandsOnTheSelectedOne()
        {
            // IsVisible starts true so that the test can see it turned off after a selection.
            var browser = new DbPatientBrowserViewModel(Database()) { IsVisible = true };
            var selected = new List<IPatient>();
            browser.PatientSelected += selected.Add;

            // This term matches Maier but not Meyer.
            browser.SearchTerm = "mai";
            await WaitUntil(() => browser.SuggestedPatients.Count > 0);
            Assert.Equal(new[] { "Maier" }, browser.SuggestedPatients.Select(p => p.LastName));

            // Waiting for Schulz and then asserting it alone checks that the earlier "mai" results
            // are replaced rather than appended to.
            browser.SearchTerm = "sch";
            await WaitUntil(() => browser.SuggestedPatients.Any(p => p.LastName == "Schulz"));
            Assert.Equal(new[] { "Schulz" }, browser.SuggestedPatients.Select(p => p.LastName));

            browser.SelectPatientCommand.Execute(browser.SuggestedPatients.Single());
            // Deselecting raises PatientSelected with null, the second entry the test expects.
            browser.DeselectPatientCommand.Execute(null);

            Assert.Equal(new[] { "Carl", null }, selected.Select(p => p?.FirstName));
            Assert.False(browser.IsVisible);
            Assert.Empty(browser.SuggestedPatients);
        }

        [Fact]
        public async Task PatientBrowser_TellsWhetherTheDevicePatientIsInTheDatabase()
        {
            var database = Database();
            var browser = new DbPatientBrowserViewModel(database);
            var found = new TaskCompletionSource<bool>();
            var notFound = new TaskCompletionSource<bool>();

            // Each PatientFound result goes to its own TaskCompletionSource; the handler is
            // swapped before the second search because SetResult throws when called twice on one
            // source.
            browser.PatientFound += found.SetResult;
            browser.SearchPatientCommand.Execute(database.SearchPatientExact("B2").UniqueId);
            Assert.True(await found.Task.WaitAsync(TimeSpan.FromSeconds(10)));

            browser.PatientFound -= found.SetResult;
            browser.PatientFound += notFound.SetResult;
            // A new Guid matches no patient, so false is expected.
            browser.SearchPatientCommand.Execute(Guid.NewGuid());
            Assert.False(await notFound.Task.WaitAsync(TimeSpan.FromSeconds(10)));
        }
    }
}
