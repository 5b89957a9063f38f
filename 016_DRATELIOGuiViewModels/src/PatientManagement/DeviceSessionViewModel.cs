/*
 * Represents one session of measurements read from a device. The session date is the latest
 * measurement creation date, each measurement is wrapped as a DeviceMeasurementViewModel, and no
 * test data is accepted as an update to the session. SaveAsync first makes this the current
 * session of the patient's collection, then saves it as a new session and returns its id, or 0
 * when the save does not succeed.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.DataManagement.Interface;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    public class DeviceSessionViewModel : SessionViewModel
    {
        public DeviceSessionViewModel(ICommand clickCommand, IPreviewGenerator<ITestData> previewGenerator) : base(previewGenerator)
        {
            ClickCommand = clickCommand;
        }

        /// <summary>
        /// Takes the latest creation date among the test data; for measurements created at 10:00
        /// and 10:30 this gives 10:30. An empty session returns the current time, so its value
        /// changes on every read.
        /// </summary>
        public override DateTimeOffset CreateDate => m_testDataDictionary.Any() ? m_testDataDictionary.Values.Max(t => t.Get<IMeasurements>().CreateDate) : DateTimeOffset.Now;

        public ICommand ClickCommand { get; }

        [Obsolete]
        public EarSide EarSide => m_testDataDictionary.Values.Select(t => t.GetEarSide()).Aggregate(EarSide.None, (current, earSide) => current.CombineWith(earSide));

        /// <summary>
        /// Builds a new collection on every read. Reading it forces creation of each measurement's
        /// lazy TestDataViewModel.
        /// </summary>
        public ObservableCollection<TestDataViewModel> TestDataViewModels => 
            new ObservableCollection<TestDataViewModel>(MeasurementViewModels.OfType<DeviceMeasurementViewModel>().Select(t => t.TestDataViewModel.Value));

        public override void CreateModel(IModuleDatabase database, SELDAVEX.Common.DatabaseInterface.IPatient patient)
        {
            base.CreateModel(database, patient);
            // CreateDate is copied onto the model after the base has created it; .DateTime drops
            // the offset.
            Model.CreateDate = CreateDate.DateTime;
        }

        protected override MeasurementViewModel CreateMeasurementViewModel(ITestData testData, bool isNew)
        {
            // IsCheckable takes the value of IsFiltering at creation time and does not follow
            // later changes.
            return new DeviceMeasurementViewModel(testData) { IsCheckable = IsFiltering };
        }

        public override bool CanUpdateTestData(ITestData testData)
        {
            // Refuses every test data record, whatever it contains.
            return false;
        }

        public async Task<int> SaveAsync(PatientViewModel patientViewModel, string sessionName, bool isLogging)
        {
            // Selecting this session first makes it the collection's current session before the
            // save runs.
            patientViewModel.SessionCollectionViewModel.SelectSessionViewModel(this);
            // Yields SessionId only when TrySaveNewSession reports success; otherwise it yields 0.
            return await TrySaveNewSession(sessionName, patientViewModel.GetCurrentSessionReportAsync, isLogging) ? SessionId : 0;
        }
    }
}
