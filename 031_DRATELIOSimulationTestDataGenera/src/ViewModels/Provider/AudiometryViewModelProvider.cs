/*
 * Provides the tone audiometry tab: a left and a right AudiometryFormViewModel plus air, bone and
 * HW frequency check lists shared by both ears. Checking a row pushes the checked sets to both
 * forms. Load restores the lists and each ear's tones from the first test data that has
 * thresholds. AddToTestData writes the enabled forms' tones and, where the device supports them,
 * pure tone averages. Reset, which the constructor also runs, applies the device, sets the enabled
 * and checked rows, then resets and regenerates both forms.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.SybeNo.Class;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class AudiometryViewModelProvider : TestViewModelProvider, ITabItem
    {
        private bool? m_isEarSidesInterchanged;
        private DeviceTypeViewModel m_deviceTypeViewModel;

        public AudiometryViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            FormViewModelLeft = new AudiometryFormViewModel(EarSide.Left, ThresholdMethodEnum.Manual);
            FormViewModelLeft.PropertyChanged += OnFormViewModelPropertyChanged;
            FormViewModelRight = new AudiometryFormViewModel(EarSide.Right, ThresholdMethodEnum.Manual);
            FormViewModelRight.PropertyChanged += OnFormViewModelPropertyChanged;

            // The air and bone lists hold the default and high frequencies; the HW list holds only
            // the defaults. Each list gets its own row objects, so checking one list's row leaves
            // the others alone.
            var frequencies = AudiometryDeviceSettingsViewModel.DefaultFrequencies.Concat(AudiometryDeviceSettingsViewModel.DefaultHighFrequencies).ToArray();
            AirFrequencies = new ObservableCollection<FrequencyViewModel>(frequencies.Select(f => new FrequencyViewModel { Frequency = f }));
            BoneFrequencies = new ObservableCollection<FrequencyViewModel>(frequencies.Select(f => new FrequencyViewModel { Frequency = f }));
            HwFrequencies = new ObservableCollection<FrequencyViewModel>(AudiometryDeviceSettingsViewModel.DefaultFrequencies.Select(f => new FrequencyViewModel { Frequency = f }));

            // Reset has to run last, because it reads and updates the forms and lists created
            // above.
            Reset(deviceTypeViewModel);
        }

        public AudiometryFormViewModel FormViewModelLeft { get; }

        public AudiometryFormViewModel FormViewModelRight { get; }

        public ICollection<FrequencyViewModel> AirFrequencies { get; }

        public ICollection<FrequencyViewModel> BoneFrequencies { get; }

        public ICollection<FrequencyViewModel> HwFrequencies { get; }

        /// <summary>
        /// Any row change recomputes all checked sets; the row passed in is ignored.
        /// </summary>
        public ICommand FrequencyChangedCommand => new ParameterCommand<FrequencyViewModel>(_ => OnFrequenciesChanged());

        public bool SupportsAdditionalHwSettings => FormViewModelLeft.SupportsAdditionalHwSettings;

        public override bool IsSomeFormEnabled => FormViewModelLeft.FormIsEnabled || FormViewModelRight.FormIsEnabled;

        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                m_isEarSidesInterchanged = value;
                FormViewModelLeft.ShowEarSidesInterchanged = value;
                FormViewModelRight.ShowEarSidesInterchanged = value;
            }
        }

        /// <summary>
        /// The left form is shown on the left-hand side only when the flag is true; false and null
        /// both put the right form there.
        /// </summary>
        public override object LhsViewModel => IsEarSidesInterchanged == true ? FormViewModelLeft : FormViewModelRight;

        public override object RhsViewModel => IsEarSidesInterchanged == true ? FormViewModelRight : FormViewModelLeft;

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.Common_ToneAudiometry);
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }

        private void OnFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only FormIsEnabled changes matter here, since they feed IsSomeFormEnabled.
            if (nameof(FormViewModel.FormIsEnabled) == e.PropertyName)
            {
                OnPropertyChanged(nameof(IsSomeFormEnabled));
            }
        }

        private void OnFrequenciesChanged()
        {
            var air = AirFrequencies.Where(f => f.IsChecked).Select(f => f.Frequency).ToArray();
            var bone = BoneFrequencies.Where(f => f.IsChecked).Select(f => f.Frequency).ToArray();
            // HW frequencies go out as an empty set when the device lacks the additional HW
            // settings, even if rows are checked.
            var hw = SupportsAdditionalHwSettings ? HwFrequencies.Where(f => f.IsChecked).Select(f => f.Frequency).ToArray() : new int[0];
            FormViewModelLeft.AvailableFrequenciesChanged(air, bone, hw);
            FormViewModelRight.AvailableFrequenciesChanged(air, bone, hw);
        }

        private static void CheckFrequencies(ICollection<FrequencyViewModel> collection, IEnumerable<int> frequencies)
        {
            // Every row is unchecked before UpdateAvailableFrequencies applies the loaded
            // frequencies.
            collection.ForEach(f => f.IsChecked = false);
            collection.UpdateAvailableFrequencies(frequencies);
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Takes the first test data whose audiometry reports thresholds. Get may return null,
            // hence the null-conditional, and without a match the tone array is empty.
            var audiometry = testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasThresholds == true);
            var tones = audiometry?.ToneAudiometries.ToArray() ?? new Tone[0];
            if (tones.Any())
            {
                // Only the first tone's frequency lists are applied. Without tones, the lists keep
                // their current check state.
                CheckFrequencies(AirFrequencies, tones.First().AvailableAirFrequencies);
                CheckFrequencies(BoneFrequencies, tones.First().AvailableBoneFrequencies);
                CheckFrequencies(HwFrequencies, tones.First().AvailableHwFrequencies);
            }

            // Each form is enabled only when at least one tone of its ear was loaded, and it
            // receives just that ear's tones, possibly none.
            FormViewModelLeft.FormIsEnabled = tones.Any(t => EarSide.Left == t.EarSide);
            FormViewModelLeft.LoadModel(tones.Where(t => EarSide.Left == t.EarSide).ToArray());
            FormViewModelRight.FormIsEnabled = tones.Any(t => EarSide.Right == t.EarSide);
            FormViewModelRight.LoadModel(tones.Where(t => EarSide.Right == t.EarSide).ToArray());
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // Disabled forms contribute no tones.
            var forms = new[] { FormViewModelLeft, FormViewModelRight }.Where(f => f.FormIsEnabled).ToArray();
            testDataBuilder.AddToneAudiometryItems(forms.SelectMany(f => f.Model).ToArray());

            if (m_deviceTypeViewModel.Device.SupportsPureToneAverages())
            {
                // A disabled ear contributes PureToneAverages.Null. The combined record takes the
                // left-ear fields from the left form and the right-ear fields from the right form,
                // so PhoneLeft comes from the left form and PhoneRight from the right one.
                var left = FormViewModelLeft.FormIsEnabled ? FormViewModelLeft.PureToneAverages : PureToneAverages.Null;
                var right = FormViewModelRight.FormIsEnabled ? FormViewModelRight.PureToneAverages : PureToneAverages.Null;
                testDataBuilder.AddPureToneAverages(new PureToneAverages
                {
                    PhoneLeft = left.PhoneLeft,
                    PhoneRight = right.PhoneRight,
                    InsertPhoneLeft = left.InsertPhoneLeft,
                    InsertPhoneRight = right.InsertPhoneRight,
                    BoneLeft = left.BoneLeft,
                    BoneRight = right.BoneRight
                });
            }
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            m_deviceTypeViewModel = deviceTypeViewModel;
            var deviceInformation = deviceTypeViewModel.Device.GetDeviceInformation();
            var highFrequencies = deviceTypeViewModel.Device.SupportsHighFrequencies();
            foreach (var frequency in AirFrequencies.Concat(BoneFrequencies))
            {
                // Without high-frequency support only the default frequencies stay enabled. Each
                // row starts checked exactly when it is enabled, while HW rows are all checked
                // below.
                frequency.IsEnabled = highFrequencies || AudiometryDeviceSettingsViewModel.DefaultFrequencies.Contains(frequency.Frequency);
                frequency.IsChecked = frequency.IsEnabled;
            }

            HwFrequencies.ForEach(f => f.IsChecked = true);

            // Each form is reset with the device information before Update regenerates its data.
            FormViewModelLeft.Reset(deviceTypeViewModel, deviceInformation);
            FormViewModelLeft.Update();
            FormViewModelRight.Reset(deviceTypeViewModel, deviceInformation);
            FormViewModelRight.Update();
            // SupportsAdditionalHwSettings is read from the left form after its reset, so it is
            // re-announced here.
            OnPropertyChanged(nameof(SupportsAdditionalHwSettings));
        }
    }
}
