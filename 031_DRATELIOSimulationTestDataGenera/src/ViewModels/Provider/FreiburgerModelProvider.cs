/*
 * Connects a speech settings form for the Freiburger test to a single FreiburgerFormViewModel,
 * which is built with the builder passed to the constructor. Each settings change is copied onto
 * the form by property name, then the form is refreshed. Load takes the first audiometry
 * measurements that report Freiburger audiometry. It copies settings from the first speech entry
 * into the settings form and loads every speech entry into the form. AddToTestData hands the
 * form's speech items to the builder only while the form is enabled.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class FreiburgerModelProvider : TestViewModelProvider, Interfaces.ITabItem
    {
        private DeviceTypeViewModel m_deviceTypeViewModel;

        private bool? m_isEarSidesInterchanged;

        public FreiburgerModelProvider(DeviceTypeViewModel deviceTypeViewModel,
            TestDataBuilder<IAudiometryMeasurements> testDataBuilder)
        {
            m_deviceTypeViewModel = deviceTypeViewModel;

            SettingsFormViewModel = new SpeechSettingsFormViewModel(SpeechType.FreiburgerTest);
            SettingsFormViewModel.PropertyChanged += OnSettingsFormViewModelPropertyChanged;

            FormViewModel = new FreiburgerFormViewModel(testDataBuilder);

            Reset(deviceTypeViewModel);
        }

        internal FreiburgerFormViewModel FormViewModel { get; }

        public SpeechSettingsFormViewModel SettingsFormViewModel { get; }

        public override bool IsSomeFormEnabled => FormViewModel.FormIsEnabled;

        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                m_isEarSidesInterchanged = value;
                FormViewModel.ShowEarSidesInterchanged = value;
            }
        }

        /// <summary>
        /// Only one panel is shown, so the right-hand view is null.
        /// </summary>
        public override object LhsViewModel => FormViewModel;

        public override object RhsViewModel => null;

        public string Header => "Freiburger Test";

        public string SubHeader1 { get; }

        public string SubHeader2 { get; }

        /// <summary>
        /// Unlisted property names skip the switch but still reach Update, so any settings change
        /// refreshes the form.
        /// </summary>
        void OnSettingsFormViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "EarSide":
                    FormViewModel.EarSide = SettingsFormViewModel.EarSide;
                    break;
                case "LevelUnit":
                    FormViewModel.LevelUnit = SettingsFormViewModel.LevelUnit;
                    break;
                case "SymbolSet":
                    FormViewModel.SymbolSet = SettingsFormViewModel.SymbolSet;
                    break;
                case "SignalType":
                    FormViewModel.SignalType = SettingsFormViewModel.SignalType;
                    break;
                case "BcLineStyle":
                    FormViewModel.BCLineStyle = SettingsFormViewModel.BcLineStyle;
                    break;
                case "Transducer":
                    FormViewModel.Transducer = SettingsFormViewModel.Transducer;
                    break;
                case "IsFreeFieldEquivalentFilterActive":
                    FormViewModel.IsFreeFieldEquivalentFilterActive =
                        SettingsFormViewModel.IsFreeFieldEquivalentFilterActive;
                    break;
            }

            FormViewModel.Update();
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Get may return null for some test data; the null-conditional check skips those
            // entries.
            var testData = testDataList.Select(p => p.Get<IAudiometryMeasurements>())
                .FirstOrDefault(x => x?.HasFreiburgerAudiometry == true);

            if (testData == null)
            {
                // With no Freiburger data the form is loaded with an empty sequence; FormIsEnabled
                // is not changed here.
                FormViewModel.LoadModel(Enumerable.Empty<Freiburger>());
            }
            else
            {
                // First throws on an empty sequence, so HasFreiburgerAudiometry must imply at
                // least one speech entry.
                var freiburgerTestData = testData.SpeechAudiometries.First();
                SettingsFormViewModel.BcLineStyle = freiburgerTestData.BoneLineStyle;
                // The signal type comes from the first score; with no scores it falls back to
                // NotDefined.
                SettingsFormViewModel.SignalType =
                    freiburgerTestData.Scores.FirstOrDefault()?.SignalType ?? InputTypesEnum.NotDefined;
                SettingsFormViewModel.LevelUnit = freiburgerTestData.LevelUnit;
                SettingsFormViewModel.ShowEarSidesInterchanged = freiburgerTestData.ShowEarSidesInterchanged;
                SettingsFormViewModel.SymbolSet = freiburgerTestData.SymbolSet;
                // For example, entries for both Left and Right give EarSide.Both; entries for
                // Right only give the first entry's side.
                var hasDataForLeftAndRight = testData.SpeechAudiometries.Any(s => EarSide.Left == s.EarSide) &&
                                             testData.SpeechAudiometries.Any(s => EarSide.Right == s.EarSide);
                SettingsFormViewModel.EarSide = hasDataForLeftAndRight ? EarSide.Both : freiburgerTestData.EarSide;
                // The form is enabled before its model is loaded.
                FormViewModel.FormIsEnabled = true;
                FormViewModel.LoadModel(testData.SpeechAudiometries);
            }
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            var speeches = new List<Speech>();

            // A disabled form still produces a call to the builder, with an empty array.
            if (FormViewModel.FormIsEnabled)
            {
                speeches.AddRange(FormViewModel.Model);
            }

            testDataBuilder.AddSpeechAudiometryItems(speeches.ToArray());
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            m_deviceTypeViewModel = deviceTypeViewModel;
            SettingsFormViewModel.Reset(deviceTypeViewModel);
            FormViewModel.Reset(deviceTypeViewModel);
        }
    }
}
