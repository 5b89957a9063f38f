using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.UserControls
{
    public class DeviceTypeViewModel : BaseViewModel
    {
        public DeviceTypeViewModel(DeviceEnum device)
        {
            Device = device;
        }

        public DeviceEnum Device { get; }
    }
}
