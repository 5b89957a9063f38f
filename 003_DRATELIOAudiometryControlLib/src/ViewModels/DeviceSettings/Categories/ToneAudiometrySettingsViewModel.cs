/*
 * A settings page with one switchable entry for each default frequency; any change to an entry
 * marks the page as modified.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.Interface;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib;

namespace DRATELIO.AudiometryControlLib.ViewModels.DeviceSettings.Categories
{
    /// <summary>
    /// Category page of the tone audiometry settings: the frequencies the device tests, each of which can be
    /// switched on or off.
    /// </summary>
    public class ToneAudiometrySettingsViewModel : BaseViewModel, ICategoryViewModel
    {
        private bool m_isModified;

        public ToneAudiometrySettingsViewModel(DeviceEnum deviceId)
        {
            DeviceId = deviceId;
            // Each default frequency becomes an entry, and every entry starts switched on.
            Frequencies = AudiometryDeviceSettingsViewModel.DefaultFrequencies.Select(f => new FrequencyViewModel(f, true)).ToList();
            foreach (var frequency in Frequencies)
            {
                // A change to any property of any entry sets IsModified; nothing in this class
                // sets it back to false.
                frequency.PropertyChanged += (sender, args) => IsModified = true;
            }
        }

        public DeviceEnum DeviceId { get; }

        public IReadOnlyList<FrequencyViewModel> Frequencies { get; }

        public bool IsModified
        {
            get => m_isModified;
            private set
            {
                m_isModified = value;
                // A change notice is raised on every assignment, even when the value stays the
                // same.
                OnPropertyChanged(nameof(IsModified));
            }
        }
    }
}
