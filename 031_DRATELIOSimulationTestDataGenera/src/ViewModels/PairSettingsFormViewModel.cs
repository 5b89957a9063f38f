/*
 * A settings form that lets the user tick frequencies from a fixed list and choose a pair count
 * and a measurement count. It reports every change as one SettingsChanged event carrying the
 * ticked frequencies, in list order, with both counts. FrequencyLimit works as a maximum when
 * IsUpperLimit is set, disabling unticked boxes once the limit is reached. Otherwise it works as a
 * minimum, re-ticking a box if the count falls below it. ChangeSettings loads a given state from
 * outside, while Reset ticks the first FrequencyLimit frequencies.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class PairSettingsFormViewModel : FormViewModel
    {
        #region Constructors

        /// <summary>
        /// frequencyLimit is the maximum or minimum number of ticked frequencies, depending on
        /// isUpperLimit.
        /// </summary>
        public PairSettingsFormViewModel(int frequencyLimit, bool isUpperLimit = true, bool supportsMeasurement = false)
        {
            FrequencyLimit = frequencyLimit;
            IsUpperLimit = isUpperLimit;
            SupportsMeasurementCount = supportsMeasurement;

            // Defaults are the first pair count and the last measurement count, giving 1 pair and
            // 4 measurements.
            SelectedPairCount = AvailablePairCounts.First();
            SelectedMeasurementCount = AvailableMeasurementCounts.Last();

            AvailableFrequencies =
                new ObservableCollection<FrequencyViewModel>(
                    AirFrequencies.Select(f => new FrequencyViewModel
                    {
                        Frequency = f
                    }));

            // Attached last, so the initial selections above do not pass through it. Afterwards,
            // every assignment of either count raises SettingsChanged, even when the value is
            // unchanged.
            PropertyChanged += (sender, args) =>
            {
                if (nameof(SelectedPairCount) == args.PropertyName ||
                    nameof(SelectedMeasurementCount) == args.PropertyName)
                {
                    RaiseSettingsChanged();
                }
            };
        }

        #endregion

        #region SettingsChanged

        public delegate void SettingsChangedDelegate(int[] frequencies, int pairCount, int measurementCount);

        public event SettingsChangedDelegate SettingsChanged;

        #endregion

        #region Fields

        private int m_selectedPairCount;

        private int m_selectedMeasurementCount;

        private bool m_supportsMeasurementCount;

        #endregion

        #region Properties

        /// <summary>
        /// Seven entries, so FrequencyLimit above 7 makes Reset index past the end.
        /// </summary>
        protected int[] AirFrequencies { get; set; } = { 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        protected bool IsUpperLimit { get; }

        protected int FrequencyLimit { get; }

        #endregion

        #region ICommands

        /// <summary>
        /// A new command instance is created on each read.
        /// </summary>
        public ICommand FrequencyChangedCommand => new ParameterCommand<FrequencyViewModel>(OnFrequencyChanged);

        #endregion

        public ICollection<FrequencyViewModel> AvailableFrequencies { get; }

        /// <summary>
        /// A new list is returned on each read. Reset relies on index 1 being 2.
        /// </summary>
        public ICollection<int> AvailablePairCounts => new List<int> { 1, 2, 5, 10, 13 };

        public ICollection<int> AvailableMeasurementCounts => new List<int> { 1, 2, 3, 4 };

        public int SelectedPairCount
        {
            get => m_selectedPairCount;
            set
            {
                m_selectedPairCount = value;
                OnPropertyChanged(nameof(SelectedPairCount));
            }
        }

        public bool SupportsMeasurementCount
        {
            get => m_supportsMeasurementCount;
            set
            {
                m_supportsMeasurementCount = value;
                OnPropertyChanged(nameof(SupportsMeasurementCount));
            }
        }

        public int SelectedMeasurementCount
        {
            get => m_selectedMeasurementCount;
            set
            {
                m_selectedMeasurementCount = value;
                OnPropertyChanged(nameof(SelectedMeasurementCount));
            }
        }

        public string TitleAvailableFrequencies => "Available Frequencies";

        public string TitlePairCount => "Pair Count";

        public string TitleMeasurementCount => "Measurement Count";

        #region Overrides of FormViewModel

        public override EarSide EarSide { get; set; }
        public override bool? ShowEarSidesInterchanged { get; set; }

        #endregion

        #region RaiseSettingsChanged

        private void RaiseSettingsChanged()
        {
            // The null-conditional call skips building the frequency array when nothing is
            // subscribed.
            SettingsChanged?.Invoke(
                AvailableFrequencies
                    .Where(p => p.IsChecked)
                    .Select(f => f.Frequency)
                    .ToArray(),
                SelectedPairCount,
                SelectedMeasurementCount);
        }

        #endregion

        #region ChangeSettings

        /// <summary>
        /// Checks exactly the given frequencies and then sets both counts. Setting the counts
        /// raises SettingsChanged twice, once per count, while ticking frequencies raises nothing
        /// by itself.
        /// </summary>
        public void ChangeSettings(int[] frequencies, int intensityPairCount, int measurementCount = 4)
        {
            UncheckAllAvailableFrequencies();
            EnableAvailableFrequencies();

            // Frequencies not in AirFrequencies are ignored, and duplicates just tick the same box
            // again.
            foreach (var frequency in frequencies)
            {
                var model = AvailableFrequencies.FirstOrDefault(v => v.Frequency == frequency);
                if (model != null)
                {
                    model.IsChecked = true;
                }
            }

            // Example: with a limit of 3 and frequencies {1000, 2000, 4000}, the other four boxes
            // are disabled. If more than the limit are given, nothing is disabled.
            if (IsUpperLimit && FrequencyLimit == AvailableFrequencies.Count(p => p.IsChecked))
            {
                AvailableFrequencies.Where(p => p.IsChecked == false)
                    .ForEach(c => c.IsEnabled = false);
            }

            SelectedPairCount = intensityPairCount;
            SelectedMeasurementCount = measurementCount;
        }

        #endregion

        #region Helper

        private void EnableAvailableFrequencies() => AvailableFrequencies.ForEach(c => c.IsEnabled = true);

        private void UncheckAllAvailableFrequencies() => AvailableFrequencies.ForEach(c => c.IsChecked = false);

        /// <summary>
        /// Counts the boxes as they are after the user's click and then enforces the limit in the
        /// chosen direction.
        /// </summary>
        private void OnFrequencyChanged(FrequencyViewModel frequencyViewModel)
        {
            var checkedFrequencyCount = AvailableFrequencies.Count(p => p.IsChecked);

            if (IsUpperLimit)
            {
                if (FrequencyLimit == checkedFrequencyCount)
                {
                    AvailableFrequencies.Where(p => p.IsChecked == false)
                        .ForEach(c => c.IsEnabled = false);
                }
                else
                {
                    EnableAvailableFrequencies();

                    // In upper-limit mode the last ticked box cannot be cleared: if the count
                    // drops to zero, the clicked box is ticked again.
                    if (checkedFrequencyCount == 0)
                    {
                        frequencyViewModel.IsChecked = true;
                    }
                }
            }
            else
            {
                // In lower-limit mode the count cannot fall below the limit. For example, with a
                // limit of 2 and one box left ticked, the clicked box is ticked again.
                if (FrequencyLimit > checkedFrequencyCount)
                {
                    frequencyViewModel.IsChecked = true;
                }
            }

            RaiseSettingsChanged();
        }

        #endregion

        #region Reset

        /// <summary>
        /// Ticks the first FrequencyLimit frequencies and sets the pair count to 2, which raises
        /// SettingsChanged once. The measurement count keeps its value.
        /// </summary>
        public void Reset()
        {
            UncheckAllAvailableFrequencies();
            EnableAvailableFrequencies();

            if (IsUpperLimit)
            {
                // For example, a limit of 3 ticks 1000, 1500 and 2000. In upper-limit mode the
                // remaining four are then disabled.
                for (var i = 0; i < FrequencyLimit; ++i)
                {
                    AvailableFrequencies.ElementAt(i).IsChecked = true;
                }

                AvailableFrequencies.Where(p => p.IsChecked == false)
                    .ForEach(c => c.IsEnabled = false);
            }
            else
            {
                for (var i = 0; i < FrequencyLimit; ++i)
                {
                    AvailableFrequencies.ElementAt(i).IsChecked = true;
                }
            }

            SelectedPairCount = AvailablePairCounts.ElementAt(1);
        }

        #endregion
    }
}
