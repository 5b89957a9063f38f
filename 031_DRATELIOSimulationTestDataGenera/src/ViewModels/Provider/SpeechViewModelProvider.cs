/*
 * Generates speech audiometry test data from one settings form and shows the result as a test data
 * view on the left-hand side only. Each property change on the settings form regenerates the
 * Speech models and rebuilds that view through the builder passed in. Load copies the settings of
 * the first matching measurement while unsubscribed from the form, so the loaded models are kept
 * rather than regenerated, and then builds the view from them. AddToTestData writes the current
 * models only while the form is enabled.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.Simulation.TestDataGenerator.Enums;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class SpeechViewModelProvider : TestViewModelProvider, ITabItem
    {
        /// <summary>
        /// Used only to build the preview; each rebuild starts a new test data in it.
        /// </summary>
        private readonly TestDataBuilder<IAudiometryMeasurements> m_testDataBuilder;
        private TestDataViewModel m_testDataViewModel;

        public SpeechViewModelProvider(DeviceTypeViewModel deviceTypeViewModel, TestDataBuilder<IAudiometryMeasurements> testDataBuilder)
        {
            m_testDataBuilder = testDataBuilder;
            // Starts as an empty array so that Model is never null before the first Update.
            Model = new Speech[0];

            SettingsFormViewModel = new SpeechSettingsFormViewModel(SpeechType.Speech);
            // Subscribed before Reset, so any change notification that Reset causes already runs
            // Update.
            SettingsFormViewModel.PropertyChanged += OnSettingsFormViewModelPropertyChanged;

            Reset(deviceTypeViewModel);
        }

        public SpeechSettingsFormViewModel SettingsFormViewModel { get; }

        internal Speech[] Model { get; private set; }

        public TestDataViewModel TestDataViewModel
        {
            get => m_testDataViewModel;
            // LhsViewModel returns this value, so its change is raised here as well.
            private set
            {
                m_testDataViewModel = value;
                OnPropertyChanged(nameof(TestDataViewModel));
                OnPropertyChanged(nameof(LhsViewModel));
            }
        }

        public override bool IsSomeFormEnabled => SettingsFormViewModel.FormIsEnabled;

        public override bool? IsEarSidesInterchanged
        {
            // The value is stored by the settings form only; this provider keeps no copy.
            get => SettingsFormViewModel.ShowEarSidesInterchanged;
            set => SettingsFormViewModel.ShowEarSidesInterchanged = value;
        }

        public override object LhsViewModel => TestDataViewModel;

        /// <summary>
        /// The speech tab has no right-hand view.
        /// </summary>
        public override object RhsViewModel => null;

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.Common_SpeechAudiometry);
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }

        private void OnSettingsFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (nameof(FormViewModel.FormIsEnabled) == e.PropertyName)
            {
                OnPropertyChanged(nameof(IsSomeFormEnabled));
            }

            // Every property change of the form regenerates the models, not only a FormIsEnabled
            // change.
            Update();
        }

        /// <summary>
        /// One speech test for each chosen ear (both ears when both are chosen), in noise when the signal is speech noise.
        /// </summary>
        private void Update()
        {
            var settings = SettingsFormViewModel;
            // Template whose display settings are copied into each generated test; masking is
            // marked as not measured.
            var dataSource = new Speech
            {
                LevelUnit = settings.LevelUnit,
                SymbolSet = settings.SymbolSet,
                DisplayType = settings.DisplayType,
                Transducer = settings.Transducer,
                ShowEarSidesInterchanged = settings.ShowEarSidesInterchanged,
                BoneLineStyle = settings.BcLineStyle,
                SignalTypeMasking = InputTypesEnum.NotMeasured
            };
            // Example: a SpeechNoise signal gives eSpeechInNoise; any other signal type gives
            // eSpeech.
            var measurementType = InputTypesEnum.SpeechNoise == settings.SignalType ? SubMeasurementTypesEnum.eSpeechInNoise : SubMeasurementTypesEnum.eSpeech;
            // Both and BDPT give two tests, left then right; any other value, None included, gives
            // a single test for that side.
            var earSides = EarSide.Both == settings.EarSide || EarSide.BDPT == settings.EarSide ? new[] { EarSide.Left, EarSide.Right } : new[] { settings.EarSide };

            // A disabled form gives a single empty Speech for EarSide.None rather than no model.
            Model = settings.FormIsEnabled
                ? earSides.Select(earSide => SpeechGenerator.Create(earSide, measurementType, settings.SignalType, settings.IsFreeFieldEquivalentFilterActive, dataSource)).ToArray()
                : new[] { SpeechGenerator.CreateEmpty(EarSide.None) };
            UpdateTestDataViewModel();
        }

        private void UpdateTestDataViewModel()
        {
            // Each rebuild starts a new test data stamped with the current time before the models
            // are added.
            m_testDataBuilder.CreateNewTestData(DateTime.Now);
            m_testDataBuilder.AddSpeechAudiometryItems(Model);
            TestDataViewModel = new TestDataViewModel(m_testDataBuilder.GetTestData());
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // The first entry with speech audiometry and without Freiburger audiometry is used;
            // entries without audiometry measurements are skipped.
            var speeches = testDataList.Select(p => p.Get<IAudiometryMeasurements>()).FirstOrDefault(x => x?.HasSpeechAudiometry == true && !x.HasFreiburgerAudiometry)?.SpeechAudiometries.ToArray();
            if (speeches == null)
            {
                // The handler is still attached here, so a change notification regenerates the
                // preview as the empty model.
                SettingsFormViewModel.FormIsEnabled = false;
                return;
            }

            // Detached while the fields are set, because each change would otherwise run Update
            // and replace the loaded models with generated ones.
            SettingsFormViewModel.PropertyChanged -= OnSettingsFormViewModelPropertyChanged;
            // All settings are taken from the first loaded measurement only.
            var first = speeches.First();
            SettingsFormViewModel.LevelUnit = first.LevelUnit;
            SettingsFormViewModel.SymbolSet = first.SymbolSet;
            SettingsFormViewModel.DisplayType = first.DisplayType;
            SettingsFormViewModel.Transducer = first.Transducer;
            SettingsFormViewModel.BcLineStyle = first.BoneLineStyle;
            // The signal type comes from the first score of the first measurement, and is
            // NotDefined when it has no scores.
            SettingsFormViewModel.SignalType = first.Scores?.FirstOrDefault()?.SignalType ?? InputTypesEnum.NotDefined;
            SettingsFormViewModel.FormIsEnabled = true;
            SettingsFormViewModel.PropertyChanged += OnSettingsFormViewModelPropertyChanged;

            // The loaded models are kept as they are, not regenerated from the settings.
            Model = speeches;
            UpdateTestDataViewModel();
            // Raised here because the form's enabled change happened while the handler was
            // detached.
            OnPropertyChanged(nameof(IsSomeFormEnabled));
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // A disabled form adds an empty array.
            testDataBuilder.AddSpeechAudiometryItems(SettingsFormViewModel.FormIsEnabled ? Model : new Speech[0]);
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SettingsFormViewModel.Reset(deviceTypeViewModel);
            // Reset always leaves the form enabled.
            SettingsFormViewModel.FormIsEnabled = true;
        }
    }
}
