/*
 * Backs one measurement-type row of the generator UI with two checkboxes: one for the measurement
 * and one for its masked variant. A change to the measurement box's IsChecked shows or hides the
 * mask box. Any property change on either box is passed on as a change of that checkbox property
 * on the row itself. Whether masking applies is fixed at construction from the item type and the
 * maskEnabled flag.
 */
using System.ComponentModel;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.ViewModelsLib;
using DRATELIO.Simulation.TestDataGenerator.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.Class.Audiometry
{
    public class AudiometryMeasurementTypeItem : BaseViewModel
    {
        public AudiometryMeasurementTypeItem(MeasurementItemType measurementItemType, string title, bool hasMeasurement = false, bool maskEnabled = true)
        {
            MeasurementItemType = measurementItemType;
        
            MeasurementCheckBoxViewModel = new CheckBoxViewModel
            {
                Title = title,
                IsChecked = hasMeasurement,
                IsEnabled = true
            };

            // The initializer above sets IsChecked before this subscription, so construction
            // raises nothing through this handler.
            MeasurementCheckBoxViewModel.PropertyChanged += OnMeasurementCheckBoxViewModelPropertyChanged;

            // This must be set before the mask checkbox is built, because IsMaskHidden reads it
            // for that box's initial IsChecked and IsVisible.
            MaskEnabled = maskEnabled;

            // The mask box starts visible only for a measured row whose type supports masking. A
            // measured row without masking support starts checked but hidden. For example, a
            // measured Air row with masking enabled gives a visible, unchecked box.
            MaskCheckBoxViewModel = new CheckBoxViewModel
            {
                Title = title + " Mask",
                IsChecked = hasMeasurement && IsMaskHidden,
                IsEnabled = true,
                IsVisible = hasMeasurement && !IsMaskHidden
            };

            MaskCheckBoxViewModel.PropertyChanged += OnMaskCheckBoxViewModelPropertyChanged;
        }

        protected bool MaskEnabled { get; }
        
        public bool IsMaskHidden
        {
            get
            {
                // && binds tighter than ||. Masking is therefore hidden whenever it is disabled,
                // and otherwise for every type except Air, Bone and InsertPhones.
                return 
                    !MaskEnabled ||
                    MeasurementItemType != MeasurementItemType.Air && 
                    MeasurementItemType != MeasurementItemType.Bone && 
                    MeasurementItemType != MeasurementItemType.InsertPhones;
            }
        }

        public MeasurementItemType MeasurementItemType { get; }

        public CheckBoxViewModel MeasurementCheckBoxViewModel { get; }
        
        public CheckBoxViewModel MaskCheckBoxViewModel { get; }

        void OnMaskCheckBoxViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(MaskCheckBoxViewModel));
        }

        void OnMeasurementCheckBoxViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MeasurementCheckBoxViewModel.IsChecked))
            {
                // This step is skipped while the mask box is null or disabled, so its visibility
                // stays as it was.
                if (MaskCheckBoxViewModel != null && MaskCheckBoxViewModel.IsEnabled)
                {
                    MaskCheckBoxViewModel.IsVisible = ((CheckBoxViewModel)sender).IsChecked && !IsMaskHidden;
                }
            }

            OnPropertyChanged(nameof(MeasurementCheckBoxViewModel));
        }
    }

    public class CheckBoxViewModel : BaseViewModel
    {
        bool m_isChecked;
        bool m_isEnabled;
        bool m_isVisible;

        public string Title { get; set; }

        /// <summary>
        /// Each setter calls OnPropertyChanged even when the value is unchanged, so the row's
        /// handlers run on every assignment.
        /// </summary>
        public bool IsChecked
        { 
            get { return m_isChecked; }
            set
            {
                m_isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public bool IsEnabled 
        { 
            get { return m_isEnabled; }
            set
            {
                m_isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }

        public bool IsVisible
        {
            get { return m_isVisible; }
            set
            {
                m_isVisible = value;
                OnPropertyChanged(nameof(IsVisible));
            }
        }
    }
}
