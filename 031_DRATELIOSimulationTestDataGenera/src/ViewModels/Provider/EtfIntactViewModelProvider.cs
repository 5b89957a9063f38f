/*
 * Pairs a left-ear and a right-ear EtfIntactFormViewModel with one shared
 * NormativeBoxFormViewModel for a tab that produces ETF1 test data. Load takes the first test data
 * that reports intact ETF results. It enables each side's form only when an ETF1 entry exists for
 * that ear, then fills both forms and the normative box from that data. AddToTestData works in the
 * other direction: each enabled side receives the current normative box, regenerates its curve,
 * and its model is passed to the builder. A single handler listens to both forms, keeping color
 * mode and pump speed equal on both sides.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Class;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class EtfIntactViewModelProvider : TestViewModelProvider, Interfaces.ITabItem
    {
        /// <summary>
        /// Backing value for IsEarSidesInterchanged; null is treated the same as false when
        /// choosing the left-hand and right-hand views.
        /// </summary>
        private bool? m_isEarSidesInterchanged;
        public EtfIntactViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            NormativeBoxFormViewModel = new NormativeBoxFormViewModel();
            // Reset, called at the end of the constructor, calls ToDefault again, so the box
            // starts from defaults either way.
            NormativeBoxFormViewModel.ToDefault();

            ETFIntactFormViewModelLeft = new EtfIntactFormViewModel {EarSide = EarSide.Left};
            ETFIntactFormViewModelRight = new EtfIntactFormViewModel {EarSide = EarSide.Right};

            // Both sides share one handler, which uses the sender to tell which side raised the
            // change.
            ETFIntactFormViewModelLeft.PropertyChanged += ViewModelPropertyChanged;
            ETFIntactFormViewModelRight.PropertyChanged += ViewModelPropertyChanged;

            Reset(deviceTypeViewModel);
        }

        public EtfIntactFormViewModel ETFIntactFormViewModelLeft { get; }
        public EtfIntactFormViewModel ETFIntactFormViewModelRight { get; }

        /// <summary>
        /// The left-hand panel shows the right ear unless IsEarSidesInterchanged is true. For
        /// example, null or false puts Right here and Left in RhsViewModel; true swaps them.
        /// </summary>
        public override object LhsViewModel =>
            !IsEarSidesInterchanged.HasValue || !IsEarSidesInterchanged.Value
                ? ETFIntactFormViewModelRight
                : (object) ETFIntactFormViewModelLeft;

        public override object RhsViewModel =>
            !IsEarSidesInterchanged.HasValue || !IsEarSidesInterchanged.Value
                ? ETFIntactFormViewModelLeft
                : (object) ETFIntactFormViewModelRight;

        /// <summary>
        /// The setter pushes the value to both forms but raises no notification itself; Load raises
        /// IsEarSidesInterchanged explicitly.
        /// </summary>
        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                m_isEarSidesInterchanged = value;
                ETFIntactFormViewModelLeft.ShowEarSidesInterchanged = value;
                ETFIntactFormViewModelRight.ShowEarSidesInterchanged = value;
            }
        }

        public NormativeBoxFormViewModel NormativeBoxFormViewModel { get; }

        /// <summary>
        /// Returns null while the normative box form is disabled, so generated models then carry no
        /// normative box.
        /// </summary>
        NormativeBox GetNormativeBox
        {
            get
            {
                if (NormativeBoxFormViewModel != null && NormativeBoxFormViewModel.FormIsEnabled)
                {
                    return NormativeBoxFormViewModel.Model;
                }

                return null;
            }
        }

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.EtfIntact);

        public string SubHeader1 { get; }
        public string SubHeader2 { get; }
        public override bool IsSomeFormEnabled => ETFIntactFormViewModelLeft.FormIsEnabled ||
                                                  ETFIntactFormViewModelRight.FormIsEnabled;

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // If neither side is enabled, an empty array is still handed to the builder.
            var etf1Items = new List<ETF1>();

            if (ETFIntactFormViewModelLeft.FormIsEnabled)
            {
                // The normative box is assigned to the model before its curve is generated and
                // before the model is added.
                ETFIntactFormViewModelLeft.Model.NormativeBox = GetNormativeBox;
                ETFIntactFormViewModelLeft.GenerateCurve();
                etf1Items.Add(ETFIntactFormViewModelLeft.Model);
            }

            if (ETFIntactFormViewModelRight.FormIsEnabled)
            {
                ETFIntactFormViewModelRight.Model.NormativeBox = GetNormativeBox;
                ETFIntactFormViewModelRight.GenerateCurve();
                etf1Items.Add(ETFIntactFormViewModelRight.Model);
            }

            testDataBuilder.AddETF1Items(etf1Items.ToArray());
        }

        /// <summary>
        /// Runs even when testData is null; EarSideExist then returns false, so both forms end up
        /// disabled.
        /// </summary>
        private void EnableViewModelFromTestData(ITestData testData)
        {
            ETFIntactFormViewModelLeft.FormIsEnabled = EarSideExist(testData, EarSide.Left);
            ETFIntactFormViewModelRight.FormIsEnabled = EarSideExist(testData, EarSide.Right);
        }

        bool EarSideExist(ITestData testData, EarSide earSide)
        {
            // Comparing the null-conditional chain with true turns missing test data, measurements
            // or Etf1s into false.
            return testData?.Get<IImpedanceMeasurements>()?.Etf1s?.Any(t => t.EarSide == earSide) == true;
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Only the first test data flagged with intact ETF results is used; later matches are
            // ignored.
            var testData = testDataList.FirstOrDefault(t =>
                t.Get<IImpedanceMeasurements>()?.HasEtfIntact == true);
            EnableViewModelFromTestData(testData);

            if (testData == null)
            {
                return;
            }

            var impedance = testData.Get<IImpedanceMeasurements>();
            var supportsMultipleColors = testData?.DeviceType.SupportsMultipleColors() == true;
            // A side without a matching entry gets null from FirstOrDefault passed into LoadModel.
            ETFIntactFormViewModelLeft.LoadModel(impedance.Etf1s?.FirstOrDefault(t => t.EarSide == EarSide.Left),
                supportsMultipleColors);
            ETFIntactFormViewModelRight.LoadModel(impedance.Etf1s?.FirstOrDefault(t => t.EarSide == EarSide.Right),
                supportsMultipleColors);

            // The left side's normative box wins; the right side's is used only when the left one
            // is null.
            NormativeBoxFormViewModel.LoadModel(ETFIntactFormViewModelLeft.Model.NormativeBox ??
                                                ETFIntactFormViewModelRight.Model.NormativeBox);

            // Asks listeners to re-read IsEarSidesInterchanged after loading; the value itself is
            // not changed here.
            OnPropertyChanged("IsEarSidesInterchanged");
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            ETFIntactFormViewModelLeft.Reset(deviceTypeViewModel);
            ETFIntactFormViewModelRight.Reset(deviceTypeViewModel);
            NormativeBoxFormViewModel.ToDefault();
        }

        private void ViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // IsSomeFormEnabled is computed from both forms, so it needs an explicit notification
            // whenever either side toggles.
            if ("FormIsEnabled" == e.PropertyName)
            {
                OnPropertyChanged("IsSomeFormEnabled");
            }

            if ("CurvesColorMode" == e.PropertyName)
            {
                // Whichever side changed, its color mode is copied onto the other side.
                if (sender.Equals(ETFIntactFormViewModelLeft))
                {
                    ETFIntactFormViewModelRight.CurvesColorMode = ETFIntactFormViewModelLeft.CurvesColorMode;
                }
                else
                {
                    ETFIntactFormViewModelLeft.CurvesColorMode = ETFIntactFormViewModelRight.CurvesColorMode;
                }
            }

            SyncPumpSpeed(sender, e);
        }

        /// <summary>
        /// The equality checks end any echo. For example, if Right is set to 5 while Left is 3,
        /// Left becomes 5. If that raises PumpSpeed from Left, both values are equal and the method
        /// returns.
        /// </summary>
        private void SyncPumpSpeed(object sender, PropertyChangedEventArgs e)
        {
            if ("PumpSpeed" == e.PropertyName)
            {
                if (sender.Equals(ETFIntactFormViewModelRight))
                {
                    if (ETFIntactFormViewModelLeft.PumpSpeed == ETFIntactFormViewModelRight.PumpSpeed)
                    {
                        return;
                    }

                    ETFIntactFormViewModelLeft.PumpSpeed = ETFIntactFormViewModelRight.PumpSpeed;
                }
                else
                {
                    if (ETFIntactFormViewModelRight.PumpSpeed == ETFIntactFormViewModelLeft.PumpSpeed)
                    {
                        return;
                    }

                    ETFIntactFormViewModelRight.PumpSpeed = ETFIntactFormViewModelLeft.PumpSpeed;
                }
            }
        }
    }
}
