using System.Linq;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.GuiViewModels.Printing
{
    /// <summary>
    /// Serves as underlying data source for the template used to display the
    /// the general information section for printing.
    /// </summary>
    /// <inheritdoc />
    public class GeneralInfoViewModel : BaseViewModel
    {
        /// <summary>
        /// Instantiate new instance of <see cref="GeneralInfoViewModel"/>: the patient information
        /// items of the report settings, the first half in the left column, the rest in the right.
        /// </summary>
        public GeneralInfoViewModel(PatientViewModel patientViewModel, ReportSettings reportSettings)
        {
            var items = reportSettings.PatientInformationItems.OrEmpty().Where(i => PatientInfoItemEnum.None != i).ToList();
            var leftItems = items.Take((items.Count + 1) / 2).ToList();
            var rightItems = items.Skip(leftItems.Count).ToList();

            LeftPatientInfoLabels = leftItems.Select(patientViewModel.GetLocalizedLabel).ToArray();
            LeftPatientInfoValues = leftItems.Select(patientViewModel.GetLocalizedValue).ToArray();
            RightPatientInfoLabels = rightItems.Select(patientViewModel.GetLocalizedLabel).ToArray();
            RightPatientInfoValues = rightItems.Select(patientViewModel.GetLocalizedValue).ToArray();
        }

        public string[] LeftPatientInfoLabels { get; }

        public string[] LeftPatientInfoValues { get; }

        public string[] RightPatientInfoLabels { get; }

        public string[] RightPatientInfoValues { get; }
    }
}
