/*
 * Holds the Langenbeck generation settings (a transducer, symbol set, display type and a set of
 * checked frequencies) and reports user edits through two events. Changes to the three enum
 * properties come back through the object's own PropertyChanged and are forwarded as EnumChanged
 * with all three current values. A change on any frequency entry raises
 * AvailableFrequenciesHasChanged with the frequencies now checked. ChangeSettings applies given
 * values with IsSilentChange set so neither event fires, while Reset restores defaults and
 * announces them.
 */
using System;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.SybeNo.Class;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class LangenbeckSettingsFormViewModel : FormViewModel
    {
        /// <summary>
        /// Carries all three settings at once, so a handler receives the full current combination
        /// even when only one of them changed.
        /// </summary>
        public delegate void EnumChangedDelegate(DisplayTypeEnum displayType, AudiogramSymbolSetEnum symbolSet, TransducerType transducer);

        public event EnumChangedDelegate EnumChanged;

        public TransducerType m_transducer;

        AudiogramSymbolSetEnum m_symbolSet;

        public DisplayTypeEnum m_displayType;
        public event EventHandler<int[]> AvailableFrequenciesHasChanged;

        public LangenbeckSettingsFormViewModel()
        {
            TransducerTypes = new[] { TransducerType.DD45, TransducerType.TDH39, TransducerType.HDA200 };
            SymbolSets = new[] { AudiogramSymbolSetEnum.Standard, AudiogramSymbolSetEnum.UK, AudiogramSymbolSetEnum.Japan, AudiogramSymbolSetEnum.Australia, AudiogramSymbolSetEnum.HongKong };
            DisplayTypes = new[] { DisplayTypeEnum.Audiogram, DisplayTypeEnum.Table };
            // One entry per default frequency; each entry's PropertyChanged and this object's own
            // PropertyChanged are subscribed so the handlers below see every edit.
            AvailableFrequencies = AudiometryDeviceSettingsViewModel.DefaultFrequencies.Select(f => new FrequencyViewModel { Frequency = f }).ToArray();
            AvailableFrequencies.ForEach(f => f.PropertyChanged += OnFrequencyPropertyChanged);
            PropertyChanged += OnPropertyChanged;
        }

        public override EarSide EarSide { get; set; }

        public override bool? ShowEarSidesInterchanged { get; set; }

        public string TitleAvailableFrequencies => "Available Frequencies";

        public string TitleDisplayType => "Display Type";

        public string TitleTransducer => "Transducer";

        public string TitleSymbolSet => "Symbol Set";

        public TransducerType Transducer
        {
            get => m_transducer;
            // The setter has no equality check, so assigning the current value still reports a
            // change.
            set
            {
                m_transducer = value;

                OnPropertyChanged(nameof(Transducer));
            }
        }

        public TransducerType[] TransducerTypes { get; }

        public AudiogramSymbolSetEnum SymbolSet
        {
            get => m_symbolSet;
            set
            {
                m_symbolSet = value;

                OnPropertyChanged(nameof(SymbolSet));
            }
        }

        public AudiogramSymbolSetEnum[] SymbolSets { get; }

        public DisplayTypeEnum DisplayType
        {
            get => m_displayType;
            set
            {
                m_displayType = value;

                OnPropertyChanged(nameof(DisplayType));
            }
        }

        public DisplayTypeEnum[] DisplayTypes { get; }

        public FrequencyViewModel[] AvailableFrequencies { get; }

        protected bool IsSilentChange { get; private set; }

        private void OnPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            switch (args.PropertyName)
            {
                case nameof(SymbolSet):
                case nameof(DisplayType):
                case nameof(Transducer):
                    RaiseEnumChanged();
                    break;

            }
        }

        private void RaiseEnumChanged()
        {
            if (IsSilentChange)return;

            EnumChanged?.Invoke(DisplayType, SymbolSet, Transducer);
        }

        private void OnFrequencyPropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            if (IsSilentChange)
                return;

            // The array lists checked frequencies in the order of AvailableFrequencies, not in the
            // order they were checked; with none checked it is empty.
            AvailableFrequenciesHasChanged?.Invoke(this, AvailableFrequencies.Where(f => f.IsChecked).Select(f => f.Frequency).ToArray());

        }

        internal void ChangeSettings(int[] frequencies,
                                     AudiogramSymbolSetEnum symbolSet,
                                     DisplayTypeEnum displayType,
                                     TransducerType transducer)
        {
            // Silencing covers both events, so restoring frequencies and enums one by one does not
            // send a burst of partial updates to listeners.
            IsSilentChange = true;

            AvailableFrequencies.ForEach(f=>f.IsChecked = false);

            foreach (int frequency in frequencies)
            {
                // Frequencies missing from the default list are skipped, and a repeated frequency
                // just checks the same entry again.
                var viewModel = AvailableFrequencies.FirstOrDefault(v => v.Frequency == frequency);

                if (viewModel != null)
                {
                    viewModel.IsChecked = true;
                }
            }


            SymbolSet = symbolSet;
            
            DisplayType = displayType;

            Transducer = transducer;

            // Nothing is raised after the flag is cleared, so listeners are not told about the
            // values applied here.
            IsSilentChange = false;
        }

        public void Reset()
        {
            AvailableFrequencies.ForEach(f => f.IsChecked = true);

            // The checked list, which after the line above holds every default frequency, is
            // raised directly.
            AvailableFrequenciesHasChanged?.Invoke(this, AvailableFrequencies.Where(f => f.IsChecked).Select(f => f.Frequency).ToArray());

            // Defaults are the first entry of each option array: DD45, Audiogram and Standard.
            Transducer = TransducerTypes.First();

            DisplayType = DisplayTypes.First();

            SymbolSet = SymbolSets.First();

            // The setters above notify one at a time, so earlier notifications carry partly reset
            // values; this final call reports the complete default combination.
            RaiseEnumChanged();
        }
    }
}
