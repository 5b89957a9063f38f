/*
 * Holds left-ear and right-ear EtfPerforatedFormViewModel forms for a tab that produces ETF2 test
 * data. Load takes the first test data that reports perforated ETF results, enables each ear's
 * form only if an ETF2 entry exists for that side, and loads it. AddToTestData regenerates the
 * curve of each enabled side and hands the models to the builder. The only link between the forms
 * is relaying FormIsEnabled changes as IsSomeFormEnabled. GetEtfPerforatedLeft and
 * GetEtfPerforatedRight expose a side's model within the assembly, or null when that side is
 * disabled.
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

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class EtfPerforatedViewModelProvider : TestViewModelProvider, Interfaces.ITabItem
    {
        /// <summary>
        /// Null and false both mean not interchanged for LhsViewModel and RhsViewModel.
        /// </summary>
        private bool? m_isEarSidesInterchanged;

        public EtfPerforatedViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            EtfPerforatedFormViewModelLeft = new EtfPerforatedFormViewModel {EarSide = EarSide.Left};
            EtfPerforatedFormViewModelRight = new EtfPerforatedFormViewModel {EarSide = EarSide.Right};

            EtfPerforatedFormViewModelLeft.PropertyChanged += ViewModel_PropertyChanged;
            EtfPerforatedFormViewModelRight.PropertyChanged += ViewModel_PropertyChanged;

            Reset(deviceTypeViewModel);
        }

        public EtfPerforatedFormViewModel EtfPerforatedFormViewModelLeft { get; }
        public EtfPerforatedFormViewModel EtfPerforatedFormViewModelRight { get; }

        /// <summary>
        /// By default the right ear is shown on the left-hand side; only a true
        /// IsEarSidesInterchanged swaps the two panels.
        /// </summary>
        public override object LhsViewModel =>
            !IsEarSidesInterchanged.HasValue || !IsEarSidesInterchanged.Value
                ? EtfPerforatedFormViewModelRight
                : (object) EtfPerforatedFormViewModelLeft;

        public override object RhsViewModel =>
            !IsEarSidesInterchanged.HasValue || !IsEarSidesInterchanged.Value
                ? EtfPerforatedFormViewModelLeft
                : (object) EtfPerforatedFormViewModelRight;

        /// <summary>
        /// The setter copies the value to both forms without raising a change notification.
        /// </summary>
        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                m_isEarSidesInterchanged = value;
                EtfPerforatedFormViewModelLeft.ShowEarSidesInterchanged = value;
                EtfPerforatedFormViewModelRight.ShowEarSidesInterchanged = value;
            }
        }

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.EtfPerforated);

        public string SubHeader1 { get; }

        public string SubHeader2 { get; }
        public override bool IsSomeFormEnabled => EtfPerforatedFormViewModelLeft.FormIsEnabled ||
                                                  EtfPerforatedFormViewModelRight.FormIsEnabled;

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // An empty array is passed to the builder when both forms are disabled.
            var etf2Items = new List<ETF2>();

            if (EtfPerforatedFormViewModelLeft.FormIsEnabled)
            {
                EtfPerforatedFormViewModelLeft.GenerateCurve();
                etf2Items.Add(EtfPerforatedFormViewModelLeft.Model);
            }

            if (EtfPerforatedFormViewModelRight.FormIsEnabled)
            {
                EtfPerforatedFormViewModelRight.GenerateCurve();
                etf2Items.Add(EtfPerforatedFormViewModelRight.Model);
            }

            testDataBuilder.AddETF2Items(etf2Items.ToArray());
        }

        /// <summary>
        /// With a null testData, both forms are disabled because EarSideExist returns false.
        /// </summary>
        private void EnableViewModelFromTestData(ITestData testData)
        {
            EtfPerforatedFormViewModelLeft.FormIsEnabled = EarSideExist(testData, EarSide.Left);
            EtfPerforatedFormViewModelRight.FormIsEnabled = EarSideExist(testData, EarSide.Right);
        }

        bool EarSideExist(ITestData testData, EarSide earSide)
        {
            // Yields false when the test data, its impedance measurements or its Etf2s collection
            // is missing.
            return testData?.Get<IImpedanceMeasurements>()?.Etf2s?.Any(t => t.EarSide == earSide) == true;
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Only the first test data with perforated ETF results is considered.
            var testData = testDataList.FirstOrDefault(t =>
                t.Get<IImpedanceMeasurements>()?.HasEtfPerforated == true);
            EnableViewModelFromTestData(testData);

            if (testData == null)
            {
                return;
            }

            var impedance = testData.Get<IImpedanceMeasurements>();
            // LoadModel receives null for a side that has no ETF2 entry.
            EtfPerforatedFormViewModelLeft.LoadModel(impedance.Etf2s?.FirstOrDefault(t => t.EarSide == EarSide.Left));
            EtfPerforatedFormViewModelRight.LoadModel(
                impedance.Etf2s?.FirstOrDefault(t => t.EarSide == EarSide.Right));

            // Notifies listeners to re-read IsEarSidesInterchanged after loading; the stored value
            // is unchanged.
            OnPropertyChanged("IsEarSidesInterchanged");
        }

        /// <summary>
        /// Returns null for a missing view model or a disabled form, so callers see disabled sides
        /// as absent.
        /// </summary>
        static ETF2 GetEtfPerforatedFromViewModel(EtfPerforatedFormViewModel viewModel)
        {
            if (viewModel == null)
            {
                return null;
            }

            return !viewModel.FormIsEnabled ? null : viewModel.Model;
        }

        internal ETF2 GetEtfPerforatedLeft()
        {
            return GetEtfPerforatedFromViewModel(EtfPerforatedFormViewModelLeft);
        }

        internal ETF2 GetEtfPerforatedRight()
        {
            return GetEtfPerforatedFromViewModel(EtfPerforatedFormViewModelRight);
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            EtfPerforatedFormViewModelLeft.Reset(deviceTypeViewModel);
            EtfPerforatedFormViewModelRight.Reset(deviceTypeViewModel);
        }

        /// <summary>
        /// IsSomeFormEnabled depends on both forms, so each FormIsEnabled change is re-raised under
        /// that name.
        /// </summary>
        private void ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if ("FormIsEnabled" == e.PropertyName)
            {
                OnPropertyChanged("IsSomeFormEnabled");
            }
        }
    }
}
