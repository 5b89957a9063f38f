/*
 * Common base for the measurement forms. It tracks whether a form is enabled and selected, raising
 * a change notification for each, and leaves the ear side and the interchanged-sides flag to each
 * form's own model. The device type comes from SelectedDeviceTypeViewModel and falls back to
 * DeviceEnum.None when none is set, which makes IstouchTymp false.
 */
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public abstract class FormViewModel : BaseViewModel
    {
        private bool m_formIsEnabled;
        private bool m_isSelected;

        public bool FormIsEnabled
        {
            get => m_formIsEnabled;
            set
            {
                m_formIsEnabled = value;
                OnPropertyChanged(nameof(FormIsEnabled));
            }
        }

        public abstract EarSide EarSide { get; set; }

        public abstract bool? ShowEarSidesInterchanged { get; set; }

        public virtual bool IsSelected
        {
            get => m_isSelected;
            set
            {
                m_isSelected = value;
                OnPropertyChanged(nameof(IsSelected));
            }
        }

        public DeviceTypeViewModel SelectedDeviceTypeViewModel { get; set; }

        protected DeviceEnum CurrentDeviceType => SelectedDeviceTypeViewModel?.Device ?? DeviceEnum.None;

        public bool IstouchTymp => DeviceEnum.touchTymp == CurrentDeviceType;
    }
}
