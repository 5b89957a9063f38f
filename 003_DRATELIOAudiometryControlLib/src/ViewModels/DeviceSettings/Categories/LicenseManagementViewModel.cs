using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings.Categories
{
    /// <summary>
    /// Category page that shows whether the connected audiometer is licensed for the PC connection.
    /// </summary>
    public class LicenseManagementViewModel : BaseViewModel, ICategoryViewModel
    {
        private readonly IDeviceManager m_deviceManager;

        public LicenseManagementViewModel(IDeviceManager deviceManager)
        {
            m_deviceManager = deviceManager;
        }

        public bool IsPcConnectionLicensed => m_deviceManager?.GetDevice(DeviceEnum.DD65v2AB)?.IsPcConnectionLicensed ?? false;

        public bool IsModified => false;
    }
}
