/*
 * Walks the current session's measurements in order. It yields a pair of neighbouring measurements
 * when both fit on half a page, and a single measurement otherwise. Pairing is greedy: an item
 * that cannot pair with its successor is yielded alone, and the successor is then tried with the
 * item after it. Each pair carries facility info when the report settings have any. A pair carries
 * general info only when it holds the first two items, and misc info only when it ends the list.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.GuiViewModels.Printing
{
    public class PairingSessionPreviewViewModel : SessionPreviewViewModel
    {
        public PairingSessionPreviewViewModel(PatientViewModel patientViewModel, ReportSettings reportSettings, IPrintTemplateProvider printTemplateProvider, DisplayOptions displayOptions) : base(patientViewModel, reportSettings, printTemplateProvider, displayOptions) { }

        protected override IEnumerable TestDataViewModels
        {
            get
            {
                var list = m_patientViewModel.SessionCollectionViewModel.CurrentSessionViewModel.MeasurementViewModels.OfType<MeasurementViewModel>().Select(CreateTestDataViewModel).ToList();
                // The index is advanced inside the loop by 1 or 2, depending on whether a pair was
                // formed.
                for (int i = 0; i < list.Count;)
                {
                    var baseViewModel = list.ElementAt(i);
                    // ElementAtOrDefault returns null past the end, so a trailing unpaired item
                    // falls to the single branch.
                    var baseViewModel2 = list.ElementAtOrDefault(i + 1);
                    if (baseViewModel.FitsOnHalfPage() && baseViewModel2?.FitsOnHalfPage() == true)
                    {
                        // i is advanced before the initializer reads it. With four half-page
                        // items, the first pair sees i=2 and gets general info, and the second
                        // sees i=4 == Count and gets misc info if ShowAnyMiscInfo.
                        i += 2;
                        yield return new PairedBaseViewModel(baseViewModel, baseViewModel2)
                        {
                            RespectFacilityInfos = m_reportSettings.HasAnyFacilityInfos(),
                            RespectGeneralInfo = 2 == i,
                            RespectMiscInfos = list.Count == i && m_reportSettings.ShowAnyMiscInfo
                        };
                    }
                    else
                    {
                        i++;
                        yield return baseViewModel;
                    }
                }
            }
        }
    }
}
