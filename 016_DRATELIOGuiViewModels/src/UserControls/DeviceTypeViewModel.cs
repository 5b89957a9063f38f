using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.GuiViewModels.UserControls
{
    /// <summary>
    /// A device type in a list of device types.
    /// </summary>
    public class DeviceTypeViewModel : BaseViewModel
    {
        public DeviceTypeViewModel(DeviceEnum device)
        {
            Device = device;
        }

        public DeviceEnum Device { get; }
    }
}
