using DRATELIO.GuiViewModels.Class;
using DRATELIO.GuiViewModels.Navigation;
using DRATELIO.Settings.Enums;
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
        public string[] LeftPatientInfoLabels { get; }

        public string[] LeftPatientInfoValues { get; }

        public string[] RightPatientInfoLabels { get; }

        public string[] RightPatientInfoValues { get; }
    }
}
