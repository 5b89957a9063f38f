/*
 * Lets the user edit SISI test data for the left and right ear, each through its own form view
 * model. A shared list of frequency check boxes drives both forms: when the checks change, the
 * checked frequencies are pushed to both forms together. Load fills each form from the first test
 * data entry that has SISI audiometry, or clears a form when its side has no measurement.
 * AddToTestData writes only the models of enabled forms. Both forms are subscribed to before Reset
 * runs in the constructor.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class SisiViewModelProvider : TestViewModelProvider, ITabItem
    {
        /// <summary>
        /// Kept here and copied into both forms; null is passed on unchanged.
        /// </summary>
        private bool? m_isEarSidesInterchanged;

        public SisiViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            FormViewModelLeft = new SisiFormViewModel(EarSide.Left);
            FormViewModelLeft.PropertyChanged += OnFormViewModelPropertyChanged;
            FormViewModelRight = new SisiFormViewModel(EarSide.Right);
            FormViewModelRight.PropertyChanged += OnFormViewModelPropertyChanged;
            // One entry for each default frequency; Reset then checks all of them.
            AvailableFrequencies = new ObservableCollection<FrequencyViewModel>(AudiometryDeviceSettingsViewModel.DefaultFrequencies.Select(f => new FrequencyViewModel { Frequency = f }));

            // Runs only after both forms and the frequency list exist, because it checks every
            // frequency and pushes the full list to both forms.
            Reset(deviceTypeViewModel);
        }

        public SisiFormViewModel FormViewModelLeft { get; }

        public SisiFormViewModel FormViewModelRight { get; }

        public ICollection<FrequencyViewModel> AvailableFrequencies { get; }

        /// <summary>
        /// A new command object is built on each read; its parameter is ignored and the whole check
        /// list is read again.
        /// </summary>
        public ICommand FrequencyChangedCommand => new ParameterCommand<FrequencyViewModel>(_ => OnFrequenciesChanged());

        public override bool IsSomeFormEnabled => FormViewModelLeft.FormIsEnabled || FormViewModelRight.FormIsEnabled;

        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            // Each form redraws its table right after it gets the flag, so its table shows the new
            // side order.
            set
            {
                m_isEarSidesInterchanged = value;
                FormViewModelLeft.ShowEarSidesInterchanged = value;
                FormViewModelLeft.UpdateTable();
                FormViewModelRight.ShowEarSidesInterchanged = value;
                FormViewModelRight.UpdateTable();
            }
        }

        /// <summary>
        /// Only true puts the left form on the left-hand side; false and null put the right form
        /// there.
        /// </summary>
        public override object LhsViewModel => IsEarSidesInterchanged == true ? FormViewModelLeft : FormViewModelRight;

        public override object RhsViewModel => IsEarSidesInterchanged == true ? FormViewModelRight : FormViewModelLeft;

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.Common_SisiTest);
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }

        private void OnFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only FormIsEnabled changes are forwarded, because IsSomeFormEnabled depends only on
            // the two forms' flags.
            if (nameof(FormViewModel.FormIsEnabled) == e.PropertyName)
            {
                OnPropertyChanged(nameof(IsSomeFormEnabled));
            }
        }

        private void OnFrequenciesChanged()
        {
            // An empty array when nothing is checked; both forms get the same snapshot.
            var frequencies = AvailableFrequencies.Where(f => f.IsChecked).Select(f => f.Frequency).ToArray();
            FormViewModelLeft.AvailableFrequenciesChanged(frequencies);
            FormViewModelRight.AvailableFrequenciesChanged(frequencies);
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Only the first entry that reports SISI audiometry is used; entries without
            // audiometry measurements give null and are skipped, and sisis stays null when no
            // entry matches.
            var sisis = testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasSisiAudiometry == true)?.SisiAudiometries.ToArray();
            var left = sisis?.FirstOrDefault(s => EarSide.Left == s.EarSide);
            var right = sisis?.FirstOrDefault(s => EarSide.Right == s.EarSide);
            // The frequency checks come from the left measurement when it exists, otherwise from
            // the right; with neither, the checks stay as they are.
            var first = left ?? right;
            if (first != null)
            {
                // Everything is unchecked first, so only the loaded measurement's frequencies end
                // up checked.
                AvailableFrequencies.ForEach(f => f.IsChecked = false);
                AvailableFrequencies.UpdateAvailableFrequencies(first.AvailableAirFrequencies);
            }

            // A side without a measurement is cleared rather than keeping earlier data.
            if (left != null) FormViewModelLeft.LoadModel(left); else FormViewModelLeft.ClearTable(EarSide.Left);
            if (right != null) FormViewModelRight.LoadModel(right); else FormViewModelRight.ClearTable(EarSide.Right);
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // Left comes before right, and disabled forms are left out, so the array can be empty.
            testDataBuilder.AddSisiAudiometryItems(new[] { FormViewModelLeft, FormViewModelRight }.Where(f => f.FormIsEnabled).Select(f => f.Model).ToArray());
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            // The order is: check every frequency, reset both forms, then push the full list to
            // the forms.
            AvailableFrequencies.ForEach(f => f.IsChecked = true);
            FormViewModelLeft.Reset(deviceTypeViewModel);
            FormViewModelRight.Reset(deviceTypeViewModel);
            OnFrequenciesChanged();
        }
    }
}
