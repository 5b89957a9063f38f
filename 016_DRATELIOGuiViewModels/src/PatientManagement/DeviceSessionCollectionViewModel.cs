/*
 * Keeps the sessions read from a device. Each new session is inserted at the front of the list and
 * gets one shared delete command. The class keeps its own session counter and raises a
 * SessionCount change when a session is added or deleted, so listeners such as
 * FullDevicePatientViewModel can react to the count.
 */
using System.Windows.Input;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Commands;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.PatientManagement
{
    public class DeviceSessionCollectionViewModel : SessionCollectionViewModel
    {
        private readonly ICommand m_deleteSessionCommand;
        private int m_sessionCount = 0;

        public DeviceSessionCollectionViewModel(IPreviewGenerator<Common.TestData.Interface.ITestData> previewGenerator)
            : base(previewGenerator)
        {
            // One command instance is shared by every session that AddNewSession creates. Its
            // parameter is the session to remove, and its label is the localized delete text.
            m_deleteSessionCommand = new ParameterCommand<SessionViewModel>(
                sessionViewModel =>
                {
                    m_sessionViewModels.Remove(sessionViewModel);
                    // The counter is kept beside the list rather than read from it, so both must
                    // change together.
                    m_sessionCount--;
                    OnPropertyChanged(nameof(SessionCount));
                },
                LanguageReader.Instance.GetString(StringIDEnum.IDS_DELETE_CONTEXTMENU));
        }

        public override int SessionCount => m_sessionCount;

        public override void AddNewSession()
        {
            // Inserting at index 0 puts the newest session first in the list.
            m_sessionViewModels.Insert(0, new DeviceSessionViewModel(m_deleteSessionCommand, m_previewGenerator));
            m_sessionCount++;
            OnPropertyChanged(nameof(SessionCount));
        }
    }
}
