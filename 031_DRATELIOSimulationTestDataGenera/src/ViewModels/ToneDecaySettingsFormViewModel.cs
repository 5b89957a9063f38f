using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib.Commands;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    /// <seealso cref="DRATELIO.Simulation.TestDataGenerator.ViewModels.FormViewModel" />
    public class ToneDecaySettingsFormViewModel : FormViewModel
    {
        /// <summary>
        /// Handles a change of the selected frequencies or increment.
        /// </summary>
        public delegate void SettingsChangedDelegate(int[] frequencies, int increment);

        /// <summary>
        /// The selected increment
        /// </summary>
        private int m_selectedIncrement;

        /// <summary>
        /// Gets or sets the air frequencies.
        /// </summary>
        /// <value>
        /// The air frequencies.
        /// </value>
        protected int[] AirFrequencies { get; set; } = AudiometryDeviceSettingsViewModel.DefaultFrequencies;

        /// <summary>
        /// Initializes a new instance of the <see cref="ToneDecaySettingsFormViewModel"/> class.
        /// </summary>
        public ToneDecaySettingsFormViewModel()
        {
            AvailableFrequencies = new ObservableCollection<FrequencyViewModel>(
                AirFrequencies.Select(f => new FrequencyViewModel
                {
                    Frequency = f
                })
            );

            PropertyChanged += (sender, args) =>
            {
                if (nameof(SelectedIncrement) == args.PropertyName)
                {
                    RaiseSettingsChanged();
                }
            };
        }

        /// <summary>
        /// Occurs when [settings changed].
        /// </summary>
        public event SettingsChangedDelegate SettingsChanged;

        /// <summary>
        /// Gets the frequency changed command.
        /// </summary>
        /// <value>
        /// The frequency changed command.
        /// </value>
        public ICommand FrequencyChangedCommand => new ParameterCommand<FrequencyViewModel>(OnFrequencyChanged);

        /// <summary>
        /// Gets the available frequencies.
        /// </summary>
        /// <value>
        /// The available frequencies.
        /// </value>
        public ICollection<FrequencyViewModel> AvailableFrequencies { get; }

        /// <summary>
        /// Gets the available increments.
        /// </summary>
        /// <value>
        /// The available increments.
        /// </value>
        public ICollection<int> AvailableIncrements => new List<int> { 0, 5, 10, 15, 25, 30 };

        /// <summary>
        /// Gets or sets the selected increment.
        /// </summary>
        /// <value>
        /// The selected increment.
        /// </value>
        public int SelectedIncrement
        {
            get => m_selectedIncrement;
            set
            {
                m_selectedIncrement = value;
                OnPropertyChanged(nameof(SelectedIncrement));
            }
        }

        /// <summary>
        /// Gets the title available frequencies.
        /// </summary>
        /// <value>
        /// The title available frequencies.
        /// </value>
        public string TitleAvailableFrequencies => "Available Frequencies";

        /// <summary>
        /// Gets the title total increment.
        /// </summary>
        /// <value>
        /// The title total increment.
        /// </value>
        public string TitleTotalIncrement => "Total Increment";

        /// <summary>
        /// Gets the maximum frequencies.
        /// </summary>
        /// <value>
        /// The maximum frequencies.
        /// </value>
        public int MaxFrequencies => 4;

        /// <summary>
        /// Gets the ear side.
        /// </summary>
        /// <value>
        /// The ear side.
        /// </value>
        public override Common.TestData.Enums.EarSide EarSide { get; set; }

        /// <summary>
        /// Gets a value indicating whether [show ear sides interchanged].
        /// </summary>
        /// <value>
        /// <c>null</c> if [show ear sides interchanged] contains no value, <c>true</c> if [show ear sides interchanged]; otherwise, <c>false</c>.
        /// </value>
        public override bool? ShowEarSidesInterchanged { get; set; }

        /// <summary>
        /// Raises the settings changed.
        /// </summary>
        private void RaiseSettingsChanged()
        {
            SettingsChanged?.Invoke(
                AvailableFrequencies
                    .Where(p => p.IsChecked)
                    .Select(f => f.Frequency)
                    .ToArray(),
                SelectedIncrement
            );
        }

        /// <summary>
        /// Changes the settings.
        /// </summary>
        /// <param name="frequencies">The frequencies.</param>
        /// <param name="increment">The increment.</param>
        public void ChangeSettings(int[] frequencies, int increment)
        {
            UncheckAllAvailableFrequencies();
            EnableAvailableFrequencies();

            foreach (int frequency in frequencies)
            {
                FrequencyViewModel f = AvailableFrequencies.FirstOrDefault(v => v.Frequency == frequency);

                if (f != null)
                {
                    f.IsChecked = true;
                }
            }

            SelectedIncrement = increment;
        }

        /// <summary>
        /// Enables the available frequencies.
        /// </summary>
        private void EnableAvailableFrequencies() => AvailableFrequencies.ForEach(c => c.IsEnabled = true);

        /// <summary>
        /// Unchecks all available frequencies.
        /// </summary>
        private void UncheckAllAvailableFrequencies() => AvailableFrequencies.ForEach(c => c.IsChecked = false);

        /// <summary>
        /// Called when [frequency changed].
        /// </summary>
        /// <param name="frequencyViewModel">The frequency view model.</param>
        private void OnFrequencyChanged(FrequencyViewModel frequencyViewModel)
        {
            int currentCheckedFrequencies = AvailableFrequencies.Count(p => p.IsChecked);
            if (MaxFrequencies == currentCheckedFrequencies)
            {
                AvailableFrequencies.Where(p => !p.IsChecked).ForEach(c => c.IsEnabled = false);
            }
            else
            {
                EnableAvailableFrequencies();

                if (0 == currentCheckedFrequencies)
                {
                    frequencyViewModel.IsChecked = true;
                }
            }

            RaiseSettingsChanged();
        }

        /// <summary>
        /// Resets this instance.
        /// </summary>
        public void Reset()
        {
            UncheckAllAvailableFrequencies();
            EnableAvailableFrequencies();

            for (int i = 0; i < MaxFrequencies; i++)
            {
                AvailableFrequencies.ElementAt(i).IsChecked = true;
            }

            AvailableFrequencies.Where(p => !p.IsChecked).ForEach(c => c.IsEnabled = false);
            SelectedIncrement = AvailableIncrements.ElementAt(1);
        }
    }
}
