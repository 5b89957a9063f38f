/*
 * Tracks which of the supported device types is current and answers questions about it, since
 * DeviceInformation and SupportsData both ask the current entry's device. SelectDevice picks the
 * current entry by device enum value. When no supported entry matches, FirstOrDefault yields null
 * and that null becomes the selection. The setter notifies only when the selection actually
 * changes.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class SettingsViewModel : BaseViewModel, ITabItem
    {
        private DeviceTypeViewModel m_currentDeviceType;

        public SettingsViewModel(IEnumerable<DeviceTypeViewModel> supportedDeviceTypes, DeviceTypeViewModel currentDeviceTypeViewModel)
        {
            SupportedDevices = supportedDeviceTypes;
            CurrentDeviceTypeViewModel = currentDeviceTypeViewModel;
        }


        public IEnumerable<DeviceTypeViewModel> SupportedDevices { get; }

        public string TitleDevices => "Supported Devices";
        /// <summary>
        /// Read afresh from the current device on every access, so it follows any change of
        /// selection.
        /// </summary>
        internal DeviceInformation DeviceInformation => CurrentDeviceTypeViewModel.Device.GetDeviceInformation();

        public DeviceTypeViewModel CurrentDeviceTypeViewModel
        {
            // Reassigning the same instance returns early and raises no change notification.
            get => m_currentDeviceType;
            set
            {
                if (m_currentDeviceType == value)
                {
                    return;
                }

                m_currentDeviceType = value;
                OnPropertyChanged();
            }
        }

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.TSID_TREE_SETTING_ROOT);
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }
        /// <summary>
        /// Checks whether the current device supports the given measurement data type.
        /// </summary>
        public bool SupportsData<T>() where T : IMeasurements => CurrentDeviceTypeViewModel.Device.SupportsData<T>();

        /// <summary>
        /// Selects a device by selecting the corresponding in <see cref="CurrentDeviceTypeViewModel"/>
        /// </summary>
        /// <param name="device"></param>
        public void SelectDevice(DeviceEnum device) => CurrentDeviceTypeViewModel = SupportedDevices.FirstOrDefault(d => d.Device == device);
    }
}
