/*
 * Backs the Freiburger speech test form. It turns the chosen ear side and signal settings into
 * Speech measurements and wraps them in a TestDataViewModel for display. Level unit, symbol set,
 * bone line style and transducer live on one shared Speech instance, which is handed to every
 * generated measurement. Each update or load runs the injected builder in a fixed order: it starts
 * new test data, adds the current speech items, then wraps the result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.MeasurementViewModels;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.ViewModelsLib.Commands;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class FreiburgerFormViewModel : FormViewModel
    {
        private readonly TestDataBuilder<IAudiometryMeasurements> m_testDataBuilder;
        /// <summary>
        /// The shared instance starts with its masking signal type set to NotMeasured.
        /// </summary>
        private readonly Speech m_sharedDataModel = new Speech { SignalTypeMasking = InputTypesEnum.NotMeasured };
        private TestDataViewModel m_testDataViewModel;

        public FreiburgerFormViewModel(TestDataBuilder<IAudiometryMeasurements> testDataBuilder)
        {
            m_testDataBuilder = testDataBuilder;
            // The model stays empty until the first update or load.
            Model = new Speech[0];
        }

        public IEnumerable<Speech> Model { get; private set; }

        public override EarSide EarSide { get; set; }

        public override bool? ShowEarSidesInterchanged
        {
            get => m_sharedDataModel.ShowEarSidesInterchanged;
            set => m_sharedDataModel.ShowEarSidesInterchanged = value;
        }

        public LevelUnit LevelUnit
        {
            get => m_sharedDataModel.LevelUnit;
            set => m_sharedDataModel.LevelUnit = value;
        }

        public AudiogramSymbolSetEnum SymbolSet
        {
            get => m_sharedDataModel.SymbolSet;
            set => m_sharedDataModel.SymbolSet = value;
        }

        public BCLineStyleEnum BCLineStyle
        {
            get => m_sharedDataModel.BoneLineStyle;
            set => m_sharedDataModel.BoneLineStyle = value;
        }

        public TransducerType Transducer
        {
            get => m_sharedDataModel.Transducer;
            set => m_sharedDataModel.Transducer = value;
        }

        public InputTypesEnum SignalType { get; set; }

        public bool IsFreeFieldEquivalentFilterActive { get; set; }

        public TestDataViewModel TestDataViewModel
        {
            get => m_testDataViewModel;
            set
            {
                m_testDataViewModel = value;
                OnPropertyChanged(nameof(TestDataViewModel));
            }
        }

        /// <summary>
        /// A disabled form yields an empty placeholder and an enabled one yields real measurements.
        /// Each read of this property builds a new command object.
        /// </summary>
        public ICommand UpdateTableCommand => new SimpleCommand(() => UpdateModel(!FormIsEnabled));

        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            FormIsEnabled = true;
        }

        /// <summary>
        /// Always generates real measurements, whatever FormIsEnabled is.
        /// </summary>
        public void Update() => UpdateModel(false);

        /// <summary>
        /// A numbers test (with its speech reception threshold) and a words test for each chosen ear; both ears when both are chosen.
        /// </summary>
        private void UpdateModel(bool createEmpty)
        {
            if (createEmpty)
            {
                // Even the empty case produces one item, with EarSide.None, rather than an empty
                // list.
                Model = new[] { SpeechGenerator.CreateEmpty(EarSide.None) };
            }
            else
            {
                // Both and BDPT expand to left and right; any other side, including None, stays a
                // single ear. Each ear adds two items, so Both yields four.
                var earSides = EarSide.Both == EarSide || EarSide.BDPT == EarSide ? new[] { EarSide.Left, EarSide.Right } : new[] { EarSide };
                Model = earSides.SelectMany(earSide => new Speech[]
                {
                    FreiburgerGenerator.Create(earSide, SubMeasurementTypesEnum.FreiburgerSrt, SignalType, IsFreeFieldEquivalentFilterActive, m_sharedDataModel),
                    FreiburgerGenerator.Create(earSide, SubMeasurementTypesEnum.Words, SignalType, IsFreeFieldEquivalentFilterActive, m_sharedDataModel)
                }).ToArray();
            }

            UpdateTestDataViewModel();
        }

        private void UpdateTestDataViewModel()
        {
            // The builder instance is reused, so CreateNewTestData comes first, the items next and
            // GetTestData last.
            m_testDataBuilder.CreateNewTestData(DateTime.Now);
            m_testDataBuilder.AddSpeechAudiometryItems(Model.ToArray());
            TestDataViewModel = new TestDataViewModel(m_testDataBuilder.GetTestData());
        }

        public void LoadModel(IEnumerable<Speech> speeches)
        {
            // The input is materialised once, so Any and the builder do not enumerate it again.
            Model = speeches.ToArray();
            if (!Model.Any())
            {
                // An empty load leaves one placeholder and disables the form; a non-empty load
                // keeps FormIsEnabled as it was.
                Model = new[] { SpeechGenerator.CreateEmpty(EarSide.None) };
                FormIsEnabled = false;
            }

            UpdateTestDataViewModel();
        }
    }
}
