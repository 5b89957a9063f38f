/*
 * Builds the print preview content as one combined view-model that covers the current session's
 * selected measurement together with all checked measurement items. When the combined view
 * supports an audiogram legend, the legend is turned on. Each checked measurement is wrapped by
 * CreateTestDataViewModel, which looks up the session that owns it. That info view-model is then
 * built against the right session and the report settings.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Rendering;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Printing
{
    public class MultiMeasurementPreviewViewModel : SessionPreviewViewModel
    {
        public MultiMeasurementPreviewViewModel(PatientViewModel patientViewModel, ReportSettings reportSettings, IPrintTemplateProvider printTemplateProvider, DisplayOptions displayOptions) : base(patientViewModel, reportSettings, printTemplateProvider, displayOptions) { }

        protected override IEnumerable TestDataViewModels
        {
            get
            {
                var richMultiTestDataViewModel = new RichMultiTestDataViewModel(m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.SelectedMeasurementViewModel.Model,
                                                                                m_patientViewModel.SessionCollectionViewModel.CheckedMeasurementItems, CreateTestDataViewModel, DisplayOptions);
                if (richMultiTestDataViewModel.SupportsAudiogramLegend)
                {
                    richMultiTestDataViewModel.ShowHideAudiogramLegend(true);
                }

                // Yields exactly one entry, so this preview always has a single combined item.
                yield return richMultiTestDataViewModel;
            }
        }

        private BaseViewModel CreateTestDataViewModel(IMeasurementViewModel m)
        {
            // The lookup searches every session, not only the current one, and skips entries that
            // are not SessionViewModel. First throws InvalidOperationException if no session
            // contains m.
            return new TestDataInfoViewModel(m_patientViewModel.SessionCollectionViewModel.SessionViewModels.OfType<SessionViewModel>().First(s => s.MeasurementViewModels.Contains(m)), m,
                                             m_reportSettings);
        }
    }
}
