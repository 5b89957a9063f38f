/*
 * Holds one selectable frequency for a settings list. The value is fixed at construction, the
 * label adds the localized hertz unit, and IsActive notifies on every assignment, even an
 * unchanged one.
 */
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings
{
    public class FrequencyViewModel : BaseViewModel
    {
        public FrequencyViewModel(int frequency, bool isActive)
        {
            Frequency = frequency;
            IsActive = isActive;
        }

        public int Frequency { get; }

        public string LocalizedDescription => $"{Frequency} {LanguageReader.Instance.GetString(StringIDEnum.Sh_FreqUnit_Herz)}";

        private bool m_isActive;

        public bool IsActive
        {
            get => m_isActive;
            set
            {
                m_isActive = value;
                OnPropertyChanged(nameof(IsActive));
            }
        }
    }
}
