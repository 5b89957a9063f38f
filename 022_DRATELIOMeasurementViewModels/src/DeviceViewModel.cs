/*
 * Bundles an information view model and a settings view model for one device, built from test
 * data, from device properties, or from bare DeviceInformation. An optional interface provider is
 * forwarded through GetInterface. Active-measurement support therefore depends on whether an
 * audiometer controller can be obtained. TrackedProperties joins the information pairs with the
 * settings pairs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using DRATELIO.Common.TestData.Device;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.SybeNo.Class;
using DRATELIO.SybeNo.Interface;
using DRATELIO.Settings;
using DRATELIO.Settings.AllUsers.Categories;
using DRATELIO.Settings.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.MeasurementViewModels
{
    public class DeviceViewModel : IInterfaceProvider
    {
        public DeviceViewModel(ITestData testData, IInterfaceProvider? interfaceProvider)
        {
            // A null DeviceInformation is tolerated by DeviceInformationViewModel.
            InformationViewModel = new DeviceInformationViewModel(testData?.DeviceInformation);
            SettingsViewModel = DeviceSettingsViewModel.CreateFromTestData(testData);
            InterfaceProvider = interfaceProvider;
        }

        public DeviceViewModel([NotNull] IDeviceProperties deviceProperties, IInterfaceProvider? interfaceProvider)
        {
            // Only four capability flags are copied. Serial, firmware and device type stay at
            // their defaults, so for example SupportsAutoZoom reads false because the firmware is
            // null.
            var deviceInformation = new DeviceInformation
            {
                IsAudiometryBcAndMaskingSupported   = deviceProperties?.IsBcAndMaskingSupported ?? false,
                IsAudiometryBinauralSupported       = deviceProperties?.IsBinauralSupported ?? false,
                IsSoundFieldSpeakerCalibrated       = deviceProperties?.IsSoundFieldSpeakerCalibrated ?? false,
                SupportsOtherSubMeasurementTypes    = deviceProperties?.SupportsOtherSubMeasurementTypes ?? false,
            };

            InformationViewModel = new DeviceInformationViewModel(deviceInformation);
            SettingsViewModel = new DeviceSettingsViewModel(deviceProperties);
            InterfaceProvider = interfaceProvider;
        }

        public DeviceViewModel([NotNull] DeviceInformation deviceInformation)
        {
            // No interface provider is set, so GetInterface returns null and
            // SupportsActiveAudiometry is false. Settings come entirely from global settings.
            SettingsViewModel = new DeviceSettingsViewModel();
            InformationViewModel = new DeviceInformationViewModel(deviceInformation);
        }

        public DeviceInformationViewModel InformationViewModel { get; }
        public DeviceSettingsViewModel SettingsViewModel { get; }

        private IInterfaceProvider? InterfaceProvider { get; }
        /// <summary>
        /// Equal to SupportsActiveAudiometry.
        /// </summary>
        public bool SupportsActiveMeasurements => SupportsActiveAudiometry;        
        public bool SupportsActiveAudiometry => GetInterface<IAudiometerController>() != null;
        /// <summary>
        /// Information pairs come first, then settings pairs.
        /// </summary>
        public virtual IEnumerable<Tuple<string?, string?>> TrackedProperties => InformationViewModel.TrackedProperties.Concat(SettingsViewModel.TrackedProperties);

        /// <summary>
        /// Returns null when no provider was given.
        /// </summary>
        public T? GetInterface<T>() where T : class => InterfaceProvider?.GetInterface<T>();
    }
}
