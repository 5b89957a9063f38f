/*
 * Holds the display state of an audiogram legend: whether the diagram legend is shown, a small
 * scale flag, a header flag, and the symbol collection built from the device, measurement type and
 * ear side. The shown flag is not exposed directly. It feeds two read-only properties, one per
 * view mode. Callers change it only through ToggleDiagramLegend or ShowHideDiagramLegend, which
 * raise the notifications for both properties.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.Settings.Enums;

namespace DRATELIO.MeasurementViewModels.Audiometry.Legend
{
    public class AudiogramLegendViewModel : BaseViewModel
    {
        private bool m_showDiagramLegend;
        private bool m_smallScale;
        /// <summary>
        /// Starts true, while the other two flags start false.
        /// </summary>
        private bool m_useNoHeader = true;

        public AudiogramLegendViewModel(AudiometryDeviceViewModel deviceViewModel, MeasurementTypeEnum measurementType, EarSide earSide)
        {
            // Read once here, so a later change to the settings view mode does not reach the two
            // diagram legend properties.
            ViewMode = deviceViewModel.SettingsViewModel.ViewMode;
            LegendSymbolCollectionViewModel = new LegendSymbolCollectionViewModel(deviceViewModel, measurementType, earSide);

        }

        public LegendSymbolCollectionViewModel LegendSymbolCollectionViewModel { get; }

        protected ViewModeEnum ViewMode { get; }

        /// <summary>
        /// With a ViewMode that is neither LeftRight nor RightViewLeft, this and
        /// ShowTwoDiagramLegend both stay false whatever the flag.
        /// </summary>
        public bool ShowOneDiagramLegend => m_showDiagramLegend && ViewModeEnum.LeftRight == ViewMode;

        public bool ShowTwoDiagramLegend => m_showDiagramLegend && ViewModeEnum.RightViewLeft == ViewMode;

        public bool UseSmallScale
        {
            get => m_smallScale;
            set
            {
                if (m_smallScale == value)
                    return;

                m_smallScale = value;
                OnPropertyChanged(nameof(UseSmallScale));
            }
        }

        public bool UseNoHeader {

            get => m_useNoHeader;
            set
            {
                if (m_useNoHeader == value)
                    return;

                m_useNoHeader = value;
                OnPropertyChanged(nameof(UseNoHeader));
            }

        }

        public void ToggleDiagramLegend()
        {
            ShowHideDiagramLegend(!m_showDiagramLegend);
        }

        public void ShowHideDiagramLegend(bool show)
        {
            // Both notifications are raised on every call, even when the value did not change,
            // because there is no equality check as in the setters.
            m_showDiagramLegend = show;

            OnPropertyChanged(nameof(ShowOneDiagramLegend));
            OnPropertyChanged(nameof(ShowTwoDiagramLegend));
        }
    }
}
