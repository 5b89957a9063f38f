/*
 * Provides the reflex decay tab: one MeasurementCollectionFormViewModel per ear, each listing
 * ReflexDecayFormViewModel rows, plus one shared ReflexDecayFormViewModel. Any property change on
 * the shared form, or a sync request from either collection, runs SynchronizeDecays. That method
 * copies the shared settings into every row and regenerates the row's curve. Load selects the rows
 * that match decays found in test data, and AddToTestData writes the selected rows of the enabled
 * collections. Reset, which the constructor also runs, resets both collections and then
 * synchronizes.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using DRATELIO.Simulation.TestDataGenerator.Interfaces;
using DRATELIO.TranslationLib;
using DRATELIO.ViewModelsLib.Enums;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    public class ReflexDecayViewModelProvider : TestViewModelProvider, ITabItem
    {
        private bool? m_isEarSidesInterchanged;

        public ReflexDecayViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            LeftMeasurementCollectionFormViewModel = new MeasurementCollectionFormViewModel(EarSide.Left, MeasurementTypeEnum.ReflexDecay);
            RightMeasurementCollectionFormViewModel = new MeasurementCollectionFormViewModel(EarSide.Right, MeasurementTypeEnum.ReflexDecay);
            // The shared form starts with EarSide.Both, ReflexMode.IPSI, a pure tone stimulus and
            // 1000 as its last argument.
            SharedReflexDecayFormViewModel = new ReflexDecayFormViewModel(deviceTypeViewModel, EarSide.Both, ReflexMode.IPSI, StimulusType.PureTone, 1000);

            LeftMeasurementCollectionFormViewModel.PropertyChanged += OnCollectionPropertyChanged;
            RightMeasurementCollectionFormViewModel.PropertyChanged += OnCollectionPropertyChanged;
            LeftMeasurementCollectionFormViewModel.PropertySyncRequested += OnSyncRequested;
            RightMeasurementCollectionFormViewModel.PropertySyncRequested += OnSyncRequested;
            // Every change on the shared form, whatever the property, triggers a full
            // resynchronization of all rows in both ears.
            SharedReflexDecayFormViewModel.PropertyChanged += OnSyncRequested;

            // Reset runs after all handlers are attached, and its final synchronization needs both
            // collections and the shared form to exist.
            Reset(deviceTypeViewModel);
        }

        internal MeasurementCollectionFormViewModel LeftMeasurementCollectionFormViewModel { get; }

        internal MeasurementCollectionFormViewModel RightMeasurementCollectionFormViewModel { get; }

        /// <summary>
        /// Pressure, level, duration and view direction that every decay of both ears takes.
        /// </summary>
        public ReflexDecayFormViewModel SharedReflexDecayFormViewModel { get; }

        /// <summary>
        /// A collection counts only when it is both enabled and selected.
        /// </summary>
        public override bool IsSomeFormEnabled => (LeftMeasurementCollectionFormViewModel.FormIsEnabled && LeftMeasurementCollectionFormViewModel.IsSelected)
                                                  || (RightMeasurementCollectionFormViewModel.FormIsEnabled && RightMeasurementCollectionFormViewModel.IsSelected);

        public override bool? IsEarSidesInterchanged
        {
            get => m_isEarSidesInterchanged;
            set
            {
                m_isEarSidesInterchanged = value;
                LeftMeasurementCollectionFormViewModel.ShowEarSidesInterchanged = value;
                RightMeasurementCollectionFormViewModel.ShowEarSidesInterchanged = value;
            }
        }

        public override object LhsViewModel => IsEarSidesInterchanged == true ? LeftMeasurementCollectionFormViewModel : RightMeasurementCollectionFormViewModel;

        public override object RhsViewModel => IsEarSidesInterchanged == true ? RightMeasurementCollectionFormViewModel : LeftMeasurementCollectionFormViewModel;

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.Common_ReflexDecay);
        public string SubHeader1 { get; }
        public string SubHeader2 { get; }

        /// <summary>
        /// This is evaluated again on each enumeration; OfType skips entries of the collection
        /// views that are not decay rows.
        /// </summary>
        private IEnumerable<ReflexDecayFormViewModel> AllReflexDecayFormViewModels => LeftMeasurementCollectionFormViewModel.CollectionView.OfType<ReflexDecayFormViewModel>()
            .Concat(RightMeasurementCollectionFormViewModel.CollectionView.OfType<ReflexDecayFormViewModel>());

        private void OnCollectionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Both flags feed IsSomeFormEnabled, so a change to either one re-announces it.
            if (nameof(FormViewModel.FormIsEnabled) == e.PropertyName || nameof(FormViewModel.IsSelected) == e.PropertyName)
            {
                OnPropertyChanged(nameof(IsSomeFormEnabled));
            }
        }

        private void OnSyncRequested(object sender, PropertyChangedEventArgs e) => SynchronizeDecays();

        private void SynchronizeDecays()
        {
            foreach (var decay in AllReflexDecayFormViewModels)
            {
                // Every row is updated and regenerated, whether selected or not, and its curve is
                // generated only after the shared settings are copied in.
                decay.SynchronizeSharedSettings(SharedReflexDecayFormViewModel);
                decay.GenerateCurve(false);
            }
        }

        public override void Load(IEnumerable<ITestData> testDataList)
        {
            // Takes the reflex decays of the first test data that has any. Get may return null,
            // and without a match the array is empty.
            var decays = testDataList.FirstOrDefault(t => t.Get<IImpedanceMeasurements>()?.HasReflexDecays == true)?.Get<IImpedanceMeasurements>().ReflexDecays?.ToArray() ?? new ReflexDecay[0];
            LoadDecays(decays.Where(d => EarSide.Left == d.EarSide).ToArray(), LeftMeasurementCollectionFormViewModel);
            LoadDecays(decays.Where(d => EarSide.Right == d.EarSide).ToArray(), RightMeasurementCollectionFormViewModel);
            OnPropertyChanged(nameof(IsSomeFormEnabled));
        }

        private static void LoadDecays(ReflexDecay[] decays, MeasurementCollectionFormViewModel collection)
        {
            // An ear's collection is enabled only when decays were loaded for it.
            collection.FormIsEnabled = decays.Any();
            foreach (var row in collection.CollectionView.OfType<ReflexDecayFormViewModel>())
            {
                // A row matches on frequency, stimulus type and reflex mode together, and the
                // first match wins. A row with no match is deselected and its LoadModel receives
                // null.
                var decay = decays.FirstOrDefault(d => d.Frequency == row.Frequency && d.StimulusType == row.StimulusType && d.Mode == row.ReflexMode);
                row.IsSelected = decay != null;
                row.LoadModel(decay);
            }
        }

        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            // Collects the models of selected rows from enabled collections only, so a disabled
            // ear writes nothing.
            var decays = new[] { LeftMeasurementCollectionFormViewModel, RightMeasurementCollectionFormViewModel }
                .Where(c => c.FormIsEnabled)
                .SelectMany(c => c.CollectionView.OfType<ReflexDecayFormViewModel>())
                .Where(d => d.IsSelected)
                .Select(d => d.Model);
            testDataBuilder.AddReflexDecayItems(decays.ToArray());
        }

        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            SharedReflexDecayFormViewModel.SelectedDeviceTypeViewModel = deviceTypeViewModel;
            // Both collections are reset before the rows are synchronized, so the reset rows end
            // up with the shared settings.
            LeftMeasurementCollectionFormViewModel.Reset(deviceTypeViewModel, true);
            RightMeasurementCollectionFormViewModel.Reset(deviceTypeViewModel, true);
            SynchronizeDecays();
        }
    }
}
