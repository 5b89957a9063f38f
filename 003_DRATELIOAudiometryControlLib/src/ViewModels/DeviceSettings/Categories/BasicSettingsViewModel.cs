using DRATELIO.GuiViewModels.Interface;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings.Categories
{
    /// <summary>
    /// Category page of the basic device settings; it offers no setting to change.
    /// </summary>
    public class BasicSettingsViewModel : BaseViewModel, ICategoryViewModel
    {
        public bool IsModified => false;
    }
}
