/*
 * A QuickSin form that fills a collection of QuickSin measurements, either randomly generated for
 * the selected ear side, signal type and transducer, or loaded from a list. After every fill it
 * rebuilds test data through the shared builder and wraps the result in a new TestDataViewModel
 * for display. When the form is disabled, the table command produces a single empty placeholder
 * instead of random data. LoadModel disables the form when given an empty list, and Reset enables
 * it again.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using DRATELIO.Common.TestData.Audiometry;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.Simulation.TestDataGenerator.Class;
using DRATELIO.Simulation.TestDataGenerator.Class.Audiometry;
using DRATELIO.ViewModelsLib.Commands;


namespace DRATELIO.Simulation.TestDataGenerator.ViewModels
{
    public class QuickSinFormViewModel : FormViewModel
    {
        #region Fields

        /// <summary>
        /// Reused for every refresh: each update starts new test data in it before adding the
        /// current measurements.
        /// </summary>
        private readonly TestDataBuilder<IAudiometryMeasurements> m_testDataBuilder;

        private InputTypesEnum m_signalType;
        private TransducerType m_transducerType;
        private TestDataViewModel m_testDataViewModel;

        #endregion

        #region Constructor

        public QuickSinFormViewModel(TestDataBuilder<IAudiometryMeasurements> testDataBuilder)
        {
            QuickSinAudiometryCollection = new ObservableCollection<QuickSin>();
            m_testDataBuilder = testDataBuilder;
        }

        #endregion

        #region Properties

        internal ObservableCollection<QuickSin> QuickSinAudiometryCollection { get; }

        #endregion

        #region QuickSin Properties

        public InputTypesEnum SignalType
        {
            get => m_signalType;
            set
            {
                m_signalType = value;
                OnPropertyChanged(nameof(SignalType));
            }
        }

        public TransducerType Transducer
        {
            get => m_transducerType;
            set
            {
                m_transducerType = value;
                OnPropertyChanged(nameof(Transducer));
            }
        }

        #endregion

        #region Overrides of FormViewModel

        public override EarSide EarSide { get; set; }
        public override bool? ShowEarSidesInterchanged { get; set; }

        #endregion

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
        /// A disabled form yields one empty placeholder entry, while an enabled form gets freshly
        /// randomized measurements.
        /// </summary>
        public ICommand UpdateTableCommand => new SimpleCommand(() => UpdateModel(!FormIsEnabled));



        #region Reset

        /// <summary>
        /// Re-enabling the form here undoes the disabling done by LoadModel for an empty list.
        /// </summary>
        public void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SelectedDeviceTypeViewModel = deviceTypeViewModel;
            FormIsEnabled = true;
        }

        #endregion

        /// <summary>
        /// Always generates random data, whatever FormIsEnabled is.
        /// </summary>
        public void Update() => UpdateModel(false);

        private void UpdateModel(bool createEmpty)
        {
            QuickSinAudiometryCollection.Clear();

            if (createEmpty)
            {
                QuickSinAudiometryCollection.Add(QuickSinGenerator.CreateEmpty(EarSide.None));
            }
            else
            {
                // The total for a single ear side is random. For Both it is split three ways.
                var count = Randomizer.GetRandomNumber(3, 20);

                if (EarSide.Both == EarSide)
                {
                    // Integer division drops the remainder. For example, a count of 10 gives 3
                    // left, 3 right and 3 Both, 9 items in all, and a count of 3 gives one of
                    // each.
                    var countPerEar = count / 3;
                    QuickSinAudiometryCollection.AddRange(CreateMeasurementsFromEarSide(EarSide.Left, countPerEar));
                    QuickSinAudiometryCollection.AddRange(CreateMeasurementsFromEarSide(EarSide.Right, countPerEar));
                    QuickSinAudiometryCollection.AddRange(CreateMeasurementsFromEarSide(EarSide.Both, countPerEar));
                }
                else
                {
                    QuickSinAudiometryCollection.AddRange(CreateMeasurementsFromEarSide(EarSide, count));
                }
            }

            UpdateTestDataViewModel();
        }

        /// <summary>
        /// An iterator, so nothing is generated, and the default branch does not throw, until
        /// AddRange enumerates it.
        /// </summary>
        protected IEnumerable<QuickSin> CreateMeasurementsFromEarSide(EarSide earSide, int quickSinCount)
        {
            switch (earSide)
            {
                case EarSide.Left:
                case EarSide.Right:
                    for (var i = 0; i < quickSinCount; i++)
                    {
                        yield return QuickSinGenerator.Create(
                            earSide,
                            SignalType,
                            Transducer);
                    }

                    break;
                // Binaural returns quickSinCount items with a random left or right side, then one
                // left and one right, so quickSinCount + 2 in all.
                case EarSide.Binaural:
                    for (var i = 0; i < quickSinCount; i++)
                    {
                        yield return Randomizer.GetRandomBool
                            ? QuickSinGenerator.Create(EarSide.Left, SignalType, Transducer)
                            : QuickSinGenerator.Create(EarSide.Right, SignalType, Transducer);
                    }

                    yield return QuickSinGenerator.Create(EarSide.Left, SignalType, Transducer);
                    yield return QuickSinGenerator.Create(EarSide.Right, SignalType, Transducer);

                    break;
                case EarSide.Both:
                    for (var i = 0; i < quickSinCount; i++)
                    {
                        yield return QuickSinGenerator.Create(EarSide.Both, SignalType, Transducer);
                    }

                    break;
                // EarSide.None and any other value land here, which makes UpdateModel throw for
                // such a form.
                default:
                    throw new ArgumentOutOfRangeException(nameof(earSide), earSide, null);
            }
        }

        /// <summary>
        /// Stamps new test data with the current time, adds the measurements and publishes a fresh
        /// TestDataViewModel, which raises its property change.
        /// </summary>
        internal void UpdateTestDataViewModel()
        {
            m_testDataBuilder.CreateNewTestData(DateTime.Now);

            // ToArray hands the builder a snapshot, so later changes to the collection do not
            // reach this test data.
            m_testDataBuilder.AddQuickSinAudiometryItems(QuickSinAudiometryCollection.ToArray());

            var testData = TestDataFactory.GetCopy(m_testDataBuilder.GetTestData(), MessageLogger.Instance);
            TestDataViewModel = new TestDataViewModel(testData);
        }

        /// <summary>
        /// A non-empty list is shown as given and leaves FormIsEnabled unchanged.
        /// </summary>
        public void LoadModel(IEnumerable<QuickSin> quickSinList)
        {
            QuickSinAudiometryCollection.Clear();

            if(quickSinList.Any()) {
                QuickSinAudiometryCollection.AddRange(quickSinList);
            }
            else
            {
                // An empty list becomes one empty placeholder and disables the form, so
                // UpdateTableCommand keeps producing placeholders until Reset.
                QuickSinAudiometryCollection.Add(QuickSinGenerator.CreateEmpty(EarSide.None));
                FormIsEnabled = false;
            }

            UpdateTestDataViewModel();
        }
    }
}
