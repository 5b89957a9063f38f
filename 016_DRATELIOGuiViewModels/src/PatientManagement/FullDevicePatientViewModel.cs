/*
 * Extends the lean device patient with its sessions. At construction, each item in the device
 * patient's test data that has measurements is split into sessions by measurement creation date,
 * and each group fills a newly added session. The class listens to the session collection so that
 * HasSessions is announced again when the count drops to zero. It also carries a selection flag
 * that raises a notification only when its value changes.
 */
using System.Linq;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    public class FullDevicePatientViewModel : LeanDevicePatientViewModel
    {
        public FullDevicePatientViewModel(IDevicePatient devicePatient, IPreviewGenerator<ITestData> previewGenerator) : base(devicePatient)
        {
            DeviceSessionCollectionViewModel = new DeviceSessionCollectionViewModel(previewGenerator);
            
            // Items without IMeasurements are skipped, since the grouping below reads their
            // CreateDate.
            var testDataList = devicePatient.TestDataList.Where(t => t.HasData<IMeasurements>());
            foreach (var item in testDataList)
            {
                AddNewSessions(item);
            }

            // Only a drop to zero re-raises HasSessions; sessions added later do not trigger it.
            DeviceSessionCollectionViewModel.PropertyChanged += (s, e) =>
            {
                if (nameof(DeviceSessionCollectionViewModel.SessionCount) == e.PropertyName)
                {
                    if (DeviceSessionCollectionViewModel.SessionCount == 0)
                    {
                        OnPropertyChanged(nameof(HasSessions));
                    }
                }
            };
        }

        public DeviceSessionCollectionViewModel DeviceSessionCollectionViewModel { get; }

        public bool HasSessions => DeviceSessionCollectionViewModel.SessionCount > 0;

        private bool m_selected;
        public bool IsSelected
        {
            get { return m_selected; }
            set
            {
                if (m_selected == value)
                {
                    return;
                }

                m_selected = value;
                OnPropertyChanged();
            }
        }

        private void AddNewSessions(ITestData testData)
        {
            // Duplicate entries are removed first, then entries that share one measurement
            // CreateDate form one session. For example, three entries at 09:00 and one at 09:15
            // give two sessions.
            var uniqueTestDataList = testData.Distinct();
            foreach (var testDataGrouping in uniqueTestDataList.GroupBy(t => t.Get<IMeasurements>().CreateDate))
            {
                // The session is added before its test data is handed over, so each group goes to
                // a fresh session.
                DeviceSessionCollectionViewModel.AddNewSession();

                foreach (var item in testDataGrouping)
                {
                    DeviceSessionCollectionViewModel.HandleNewTestData(item);
                }
            }
        }
    }
}
