/*
 * Builds the audiometry-specific side of a device. It shares the given device's information view
 * model, wraps its settings in an AudiometryDeviceSettingsViewModel and creates a legend with this
 * instance as owner. Interface lookups are forwarded to the given device. The hearing-loss-zone
 * flag raises change notifications for the view.
 */
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry
{
    public class AudiometryDeviceViewModel : BaseViewModel, IInterfaceProvider
    {
        #region Constructors

        public AudiometryDeviceViewModel(DeviceViewModel deviceViewModel, MeasurementTypeEnum measurementType, Common.TestData.Enums.EarSide earSide)
        {
            InformationViewModel = deviceViewModel?.InformationViewModel;
            SettingsViewModel = new AudiometryDeviceSettingsViewModel(deviceViewModel?.SettingsViewModel);
            // A GetInterface call made while the legend is being constructed returns null, because
            // InterfaceProvider is assigned only on the next line.
            LegendViewModel = new Legend.AudiogramLegendViewModel(this, measurementType, earSide);
            InterfaceProvider = deviceViewModel;
        }

        #endregion

        #region Properties

        public DeviceInformationViewModel InformationViewModel { get; }
        public AudiometryDeviceSettingsViewModel SettingsViewModel { get; }
        public Legend.AudiogramLegendViewModel LegendViewModel { get; }

        private bool m_hearingLossZones;

        public bool ShowHearingLossZones
        {
            get => m_hearingLossZones;

            set
            {
                // Skipping equal values keeps redundant PropertyChanged events from reaching the
                // view.
                if (m_hearingLossZones == value) return;

                m_hearingLossZones = value;
                OnPropertyChanged(nameof(ShowHearingLossZones));
            }
        }

        #endregion

        #region Private Properties

        private IInterfaceProvider InterfaceProvider { get; }

        #endregion

        #region Public Methods

        public void ToggleHearingLossZones() => ShowHideHearingLossZones(!m_hearingLossZones);

        public void ShowHideHearingLossZones(bool show) => ShowHearingLossZones = show;

        #endregion

        /// <summary>
        /// Returns null when no device view model was given to the constructor.
        /// </summary>
        public T GetInterface<T>() where T : class => InterfaceProvider?.GetInterface<T>();
    }
}
