/*
 * A read-only settings page that shows the device information of one fixed device, found through
 * the device manager; it never reports changes.
 */
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings.Categories
{
    /// <summary>
    /// Category page that shows the information the connected audiometer reports about itself.
    /// </summary>
    public class DeviceInformationViewModel : BaseViewModel, ICategoryViewModel
    {
        private readonly IDeviceManager m_deviceManager;

        public DeviceInformationViewModel(IDeviceManager deviceManager)
        {
            m_deviceManager = deviceManager;
        }

        /// <summary>
        /// The value is looked up again on each read and is null when the manager or the device
        /// lookup gives null.
        /// </summary>
        public DeviceInformation DeviceInformation => m_deviceManager?.GetDevice(DeviceEnum.DD65v2AB)?.DeviceInformation;

        public bool IsModified => false;
    }
}
