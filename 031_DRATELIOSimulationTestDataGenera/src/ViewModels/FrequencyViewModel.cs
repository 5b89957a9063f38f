/*
 * Represents one selectable frequency row with a checked flag and an enabled flag. Each setter
 * raises a change notification, even when the value is unchanged.
 */
using DRATELIO.ViewModelsLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class FrequencyViewModel : BaseViewModel
    {
        private int m_frequency;
        private bool m_isChecked;
        /// <summary>
        /// Rows start enabled; the audiometry provider's Reset disables frequencies the device
        /// cannot use.
        /// </summary>
        private bool m_isEnabled = true;

        public int Frequency
        {
            get => m_frequency;
            set
            {
                m_frequency = value;
                OnPropertyChanged(nameof(Frequency));
            }
        }

        public bool IsChecked
        {
            get => m_isChecked;
            set
            {
                m_isChecked = value;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public bool IsEnabled
        {
            get => m_isEnabled;
            set
            {
                m_isEnabled = value;
                OnPropertyChanged(nameof(IsEnabled));
            }
        }
    }
}
