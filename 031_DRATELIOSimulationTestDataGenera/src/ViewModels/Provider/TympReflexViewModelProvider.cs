/*
 * Builds the impedance tab of the test data generator, which holds one tympanogram form and one
 * reflex collection form per ear plus a shared normative box form. The provider subscribes to the
 * change events of these child view models. Each change copies frequency and pump speed across
 * ears, regenerates the curves, steps the reflex levels and copies tympanogram status onto the
 * reflex rows. Load turns the handlers off while it fills the forms from the first test data with
 * tympanometry, then turns them back on. AddToTestData writes the enabled forms' models back into
 * a builder.
 */
using DRATELIO.Common.TestData.Class;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.Common.TestData.Impedance.AdvancedData;
using DRATELIO.Common.TestData.Impedance.Measurements;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.GuiViewModels.UserControls;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace DRATELIO.Simulation.TestDataGenerator.ViewModels.Provider
{
    using TranslationLib;

    /// <summary>
    /// Tab provider that switches left and right panes by IsEarSidesInterchanged and reports
    /// through IsSomeFormEnabled whether the tab holds any data.
    /// </summary>
    public class TympReflexViewModelProvider : TestViewModelProvider, Interfaces.ITabItem
    {
        /// <summary>
        /// Backing field for ReflexFormIsVisible. ViewModelPropertyChanged sets it to true whenever
        /// either reflex collection form is enabled.
        /// </summary>
        private bool m_reflexFormIsVisible;
        private bool? m_isEarSidesInterchanged;
        private DeviceTypeViewModel m_deviceTypeViewModel;

        /// <summary>
        /// The handlers are registered before Reset runs, so the property changes that Reset causes
        /// already flow through ViewModelPropertyChanged.
        /// </summary>
        public TympReflexViewModelProvider(DeviceTypeViewModel deviceTypeViewModel)
        {
            NormativeBoxFormViewModel = new NormativeBoxFormViewModel();
            // Puts the normative box form into its default state. Reset repeats this call for
            // later resets.
            NormativeBoxFormViewModel.ToDefault(true);

            TympanogramFormViewModelLeft = new TympanogramFormViewModel { EarSide = EarSide.Left };
            TympanogramFormViewModelRight = new TympanogramFormViewModel { EarSide = EarSide.Right };
            // Both reflex collections start disabled. They become enabled again through Load,
            // SetConfigData or the user.
            LeftMeasurementCollectionFormViewModel = new MeasurementCollectionFormViewModel(EarSide.Left, ViewModelsLib.Enums.MeasurementTypeEnum.Reflex) { FormIsEnabled = false };
            RightMeasurementCollectionFormViewModel = new MeasurementCollectionFormViewModel(EarSide.Right, ViewModelsLib.Enums.MeasurementTypeEnum.Reflex) { FormIsEnabled = false };

            RegisterPropertyChangedEvent();
            RegisterSyncRequestedEvent();
            Reset(deviceTypeViewModel);
        }

        #region Properties

        /// <summary>
        /// Raises PropertyChanged on every assignment, even when the value is unchanged.
        /// </summary>
        public bool ReflexFormIsVisible {
            get => m_reflexFormIsVisible;
            set {
                m_reflexFormIsVisible = value;
                OnPropertyChanged(nameof(ReflexFormIsVisible));
            }
        }

        internal MeasurementCollectionFormViewModel LeftMeasurementCollectionFormViewModel { get; }

        public NormativeBoxFormViewModel NormativeBoxFormViewModel { get; }

        internal MeasurementCollectionFormViewModel RightMeasurementCollectionFormViewModel { get; }

        internal TympanogramFormViewModel TympanogramFormViewModelLeft { get; }

        internal TympanogramFormViewModel TympanogramFormViewModelRight { get; }

        /// <summary>
        /// Returns null while the normative box form is disabled. AddTympanogram therefore clears
        /// any normative box a tympanogram model was loaded with.
        /// </summary>
        private NormativeBox GetNormativeBox {
            get {
                if (NormativeBoxFormViewModel != null && NormativeBoxFormViewModel.FormIsEnabled)
                {
                    return NormativeBoxFormViewModel.Model;
                }
                return null;
            }
        }

        public string SubHeader1 => LanguageReader.Instance.GetString(StringIDEnum.LANG_ID_TEST_REFLEXES);

        public string SubHeader2 => LanguageReader.Instance.GetString(StringIDEnum.LANG_ID_TYMP_MEAS);

        public string Header => LanguageReader.Instance.GetString(StringIDEnum.LANG_ID_TABITEM_IMPEDANCE);

        #endregion

        /// <summary>
        /// Opposite Ear Sides are interchanged
        /// </summary>
        public override bool? IsEarSidesInterchanged {
            get => m_isEarSidesInterchanged;
            set {
                m_isEarSidesInterchanged = value;
                LeftMeasurementCollectionFormViewModel.ShowEarSidesInterchanged = value;
                RightMeasurementCollectionFormViewModel.ShowEarSidesInterchanged = value;
                TympanogramFormViewModelLeft.ShowEarSidesInterchanged = value;
                TympanogramFormViewModelRight.ShowEarSidesInterchanged = value;
            }
        }

        /// <summary>
        /// Builds a new instance on every read from the first Ipsi and first Contra rows, with left
        /// rows ahead of right ones. Returns null when neither collection has any reflex rows.
        /// RefreshIpsiReflexes reads it again for each call, so every read sees a fresh object.
        /// </summary>
        public CombinedReflexFormViewModel CombinedReflexFormViewModel {
            get {
                var arrayAppearance = AllReflexFormViewModels?.ToArray();
                var sample = arrayAppearance?.FirstOrDefault();
                if (sample != null)
                {
                    return new CombinedReflexFormViewModel(
                        arrayAppearance.FirstOrDefault(p => p.ReflexMode == ReflexMode.Ipsi),
                        arrayAppearance.FirstOrDefault(p => p.ReflexMode == ReflexMode.Contra)
                        );
                }
                return null;
            }
        }

        /// <summary>
        /// A null or false IsEarSidesInterchanged puts the right tympanogram on the left-hand side
        /// and the left one on the right-hand side. Only true swaps them.
        /// </summary>
        public override object LhsViewModel => IsEarSidesInterchanged.HasValue && IsEarSidesInterchanged.Value ? TympanogramFormViewModelLeft : TympanogramFormViewModelRight;

        public override object RhsViewModel => IsEarSidesInterchanged.HasValue && IsEarSidesInterchanged.Value ? TympanogramFormViewModelRight : TympanogramFormViewModelLeft;

        /// <summary>
        /// Follows the same swap rule as the primary panes, applied to the reflex collections. When
        /// not interchanged, the left collection sits on the right-hand side.
        /// </summary>
        public override object SecondaryRhsViewModel => IsEarSidesInterchanged.HasValue && IsEarSidesInterchanged.Value ? RightMeasurementCollectionFormViewModel : LeftMeasurementCollectionFormViewModel;

        public override object SecondaryLhsViewModel => IsEarSidesInterchanged.HasValue && IsEarSidesInterchanged.Value ? LeftMeasurementCollectionFormViewModel : RightMeasurementCollectionFormViewModel;

        #region TabItem Visibility

        /// <summary>
        /// A reflex collection counts only when it is both enabled and selected. A tympanogram form
        /// counts as soon as it is enabled.
        /// </summary>
        public override bool IsSomeFormEnabled => (LeftMeasurementCollectionFormViewModel.FormIsEnabled && LeftMeasurementCollectionFormViewModel.IsSelected)
                    || (RightMeasurementCollectionFormViewModel.FormIsEnabled && RightMeasurementCollectionFormViewModel.IsSelected)
                    || TympanogramFormViewModelLeft.FormIsEnabled || TympanogramFormViewModelRight.FormIsEnabled;
        #endregion

        #region Property Change Management

        /// <summary>
        /// Lazy sequence over the current rows of both collections, left first. Callers that
        /// iterate more than once should materialize it with ToArray.
        /// </summary>
        protected IEnumerable<ReflexFormViewModel> AllReflexFormViewModels => LeftMeasurementCollectionFormViewModel.CollectionView
                                                                                .OfType<ReflexFormViewModel>().Concat(
                                                 RightMeasurementCollectionFormViewModel.CollectionView
                                                                                .OfType<ReflexFormViewModel>());

        /// <summary>
        /// Every Register call must be matched by one Unregister call. A second registration would
        /// attach the handler twice and run the whole sync cascade twice per change.
        /// </summary>
        internal void RegisterPropertyChangedEvent()
        {
            TympanogramFormViewModelLeft.PropertyChanged += ViewModelPropertyChanged;
            TympanogramFormViewModelRight.PropertyChanged += ViewModelPropertyChanged;

            LeftMeasurementCollectionFormViewModel.PropertyChanged += ViewModelPropertyChanged;
            RightMeasurementCollectionFormViewModel.PropertyChanged += ViewModelPropertyChanged;

            NormativeBoxFormViewModel.PropertyChanged += ViewModelPropertyChanged;
        }

        internal void UnRegisterPropertyChangedEvent()
        {
            TympanogramFormViewModelLeft.PropertyChanged -= ViewModelPropertyChanged;
            TympanogramFormViewModelRight.PropertyChanged -= ViewModelPropertyChanged;

            LeftMeasurementCollectionFormViewModel.PropertyChanged -= ViewModelPropertyChanged;
            RightMeasurementCollectionFormViewModel.PropertyChanged -= ViewModelPropertyChanged;

            NormativeBoxFormViewModel.PropertyChanged -= ViewModelPropertyChanged;
        }

        /// <summary>
        /// The collections ask for a reflex re-sync through this event, and that request only
        /// reruns RefreshReflexes.
        /// </summary>
        internal void RegisterSyncRequestedEvent()
        {
            LeftMeasurementCollectionFormViewModel.PropertySyncRequested += ViewModelPropertySyncRequested;
            RightMeasurementCollectionFormViewModel.PropertySyncRequested += ViewModelPropertySyncRequested;
        }

        internal void UnRegisterSyncRequestedEvent()
        {
            LeftMeasurementCollectionFormViewModel.PropertySyncRequested -= ViewModelPropertySyncRequested;
            RightMeasurementCollectionFormViewModel.PropertySyncRequested -= ViewModelPropertySyncRequested;
        }

        private void ViewModelPropertySyncRequested(object sender, System.ComponentModel.PropertyChangedEventArgs e) => RefreshReflexes();

        /// <summary>
        /// Returns early when there are no reflex rows, because CombinedReflexFormViewModel is null
        /// in that case. The rows are materialized once so the Ipsi and Contra passes work on the
        /// same snapshot.
        /// </summary>
        private void RefreshReflexes()
        {
            if (CombinedReflexFormViewModel == null)
            {
                return;
            }

            var allReflexFormViewModels = AllReflexFormViewModels.ToArray();

            RefreshIpsiReflexes(allReflexFormViewModels);
            RefreshContraReflexes(allReflexFormViewModels);
        }

        /// <summary>
        /// Left and right ipsi rows are synchronized in two separate calls. The level stepping
        /// therefore restarts at MinLevel for each ear instead of continuing from one ear into the
        /// other.
        /// </summary>
        private void RefreshIpsiReflexes(IEnumerable<ReflexFormViewModel> allReflexFormViewModels)
        {
            // ipsi
            IEnumerable<ReflexFormViewModel> allIpsiFormViewModels = allReflexFormViewModels.Where(r => r.ReflexMode == ReflexMode.Ipsi).ToArray();
            IEnumerable<ReflexFormViewModel> ipsiLeftFormViewModels = allIpsiFormViewModels.Where(r => r.EarSide == EarSide.Left).ToArray();
            SynchronizeReflexModels(CombinedReflexFormViewModel.IpsiFormViewModel, ipsiLeftFormViewModels);

            var ipsiRightFormViewModels = allIpsiFormViewModels.Where(r => r.EarSide == EarSide.Right).ToArray();
            SynchronizeReflexModels(CombinedReflexFormViewModel.IpsiFormViewModel, ipsiRightFormViewModels);
        }

        /// <summary>
        /// Mirrors RefreshIpsiReflexes for the contra rows, using the combined model's
        /// ContraFormViewModel as the reference.
        /// </summary>
        private void RefreshContraReflexes(IEnumerable<ReflexFormViewModel> allReflexFormViewModels)
        {
            // contra
            IEnumerable<ReflexFormViewModel> allContraFormViewModels = allReflexFormViewModels.Where(r => r.ReflexMode == ReflexMode.Contra).ToArray();
            IEnumerable<ReflexFormViewModel> contraLeftFormViewModels = allContraFormViewModels.Where(r => r.EarSide == EarSide.Left).ToArray();
            SynchronizeReflexModels(CombinedReflexFormViewModel.ContraFormViewModel, contraLeftFormViewModels);

            var contraRightFormViewModels = allContraFormViewModels.Where(r => r.EarSide == EarSide.Right).ToArray();
            SynchronizeReflexModels(CombinedReflexFormViewModel.ContraFormViewModel, contraRightFormViewModels);
        }

        /// <summary>
        /// Copies the shared settings from the reference onto each row and sets each row's level. A
        /// fixed level copies the reference level to every row. Otherwise the rows step upward by 5
        /// from MinLevel. For example, with MinLevel 70 and MaxLevel 80, three rows get 70, 75 and
        /// 80. A fourth row would need 85, which is above MaxLevel, so it keeps its own level.
        /// </summary>
        private static void SynchronizeReflexModels(ReflexFormViewModel referenceViewModel, IEnumerable<ReflexFormViewModel> reflexFormViewModels)
        {
            // Starts one increment below MinLevel so the first row lands exactly on MinLevel.
            var actualLevel = (referenceViewModel.MinLevel - 5d);
            const double reflexIncrement = 5d;
            foreach (var currentReflexViewModel in reflexFormViewModels)
            {
                currentReflexViewModel.SynchronizeSharedSettings(referenceViewModel);

                if (referenceViewModel.HasFixLevel)
                {
                    currentReflexViewModel.SynchronizeLevelSettings(referenceViewModel, referenceViewModel.Level);
                }
                else
                {
                    if (actualLevel + reflexIncrement <= referenceViewModel.MaxLevel)
                    {
                        currentReflexViewModel.SynchronizeLevelSettings(referenceViewModel, actualLevel + reflexIncrement);
                    }
                }

                // The next step builds on the level this row actually has. That is either the
                // level just set or, past MaxLevel, the level it already had.
                actualLevel = currentReflexViewModel.Level;

                // Regenerated after the level sync so the curve reflects the new settings.
                currentReflexViewModel.GenerateCurve();
            }
        }

        /// <summary>
        /// Shared handler for the tympanogram, reflex collection and normative box forms. Every
        /// notification, whatever the property, runs the full chain of visibility update, cross-ear
        /// sync, curve regeneration, reflex refresh and status copy.
        /// </summary>
        private void ViewModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The exact type comparison leaves subclasses of MeasurementCollectionFormViewModel
            // out of this step. When a collection's FormIsEnabled changes, it calls
            // ChangeReflexSelection with true for both Ipsi and Contra.
            if (nameof(MeasurementCollectionFormViewModel.FormIsEnabled) == e.PropertyName && typeof(MeasurementCollectionFormViewModel) == sender.GetType())
            {
                (sender as MeasurementCollectionFormViewModel)?.ChangeReflexSelection(ReflexMode.Ipsi, true);
                (sender as MeasurementCollectionFormViewModel)?.ChangeReflexSelection(ReflexMode.Contra, true);
            }

            if (nameof(MeasurementCollectionFormViewModel.FormIsEnabled) == e.PropertyName ||
                nameof(MeasurementCollectionFormViewModel.IsSelected) == e.PropertyName)
            {
                OnPropertyChanged(nameof(IsSomeFormEnabled));
            }
            ReflexFormIsVisible = LeftMeasurementCollectionFormViewModel.FormIsEnabled || RightMeasurementCollectionFormViewModel.FormIsEnabled;

            // Sync left and right ear frequency to full frequency list if any change occurred
            SyncFrequency(sender, e);
            SyncPumpSpeed(sender, e);

            TympanogramFormViewModelRight.GenerateCurve();
            TympanogramFormViewModelLeft.GenerateCurve();
            RefreshReflexes();

            SyncMeasurementStatus();
        }

        private void SyncFrequency(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only the right tympanogram counts as the right side. Any other sender that reports a
            // Frequency change is treated as the left side and copied to the right.
            if (nameof(TympanogramFormViewModel.Frequency) == e.PropertyName)
            {
                if (sender.Equals(TympanogramFormViewModelRight))
                {
                    // When the copied setter raises PropertyChanged, this handler runs again for
                    // the other ear. This equality check then returns early and stops the echo.
                    if (TympanogramFormViewModelLeft.Frequency.Equals(TympanogramFormViewModelRight.Frequency))
                        return;

                    TympanogramFormViewModelLeft.Frequency = TympanogramFormViewModelRight.Frequency;
                }
                else
                {
                    if (TympanogramFormViewModelRight.Frequency.Equals(TympanogramFormViewModelLeft.Frequency))
                        return;

                    TympanogramFormViewModelRight.Frequency = TympanogramFormViewModelLeft.Frequency;
                }
            }
        }

        private void SyncPumpSpeed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Uses the same pattern as SyncFrequency, but compares pump speeds with == instead of
            // Equals.
            if (nameof(TympanogramFormViewModel.PumpSpeed) == e.PropertyName)
            {
                if (sender.Equals(TympanogramFormViewModelRight))
                {
                    if (TympanogramFormViewModelLeft.PumpSpeed == TympanogramFormViewModelRight.PumpSpeed)
                        return;

                    TympanogramFormViewModelLeft.PumpSpeed = TympanogramFormViewModelRight.PumpSpeed;
                }
                else
                {
                    if (TympanogramFormViewModelRight.PumpSpeed == TympanogramFormViewModelLeft.PumpSpeed)
                        return;

                    TympanogramFormViewModelRight.PumpSpeed = TympanogramFormViewModelLeft.PumpSpeed;
                }
            }
        }

        //Reflexes always get the same status as tymp, because if a reflex is measured a tymp is required
        private void SyncMeasurementStatus()
        {
            // The first loop copies the left tympanogram's status onto the rows of both
            // collections.
            foreach (var collectionView in LeftMeasurementCollectionFormViewModel.CollectionView.OfType<ReflexFormViewModel>().Concat(RightMeasurementCollectionFormViewModel.CollectionView.OfType<ReflexFormViewModel>()))
            {
                SetReflexFormViewModelStatus(collectionView, TympanogramFormViewModelLeft);
            }

            // The second loop copies the right tympanogram's status onto the right collection's
            // rows.
            foreach (var collectionView in RightMeasurementCollectionFormViewModel.CollectionView.OfType<ReflexFormViewModel>().Concat(RightMeasurementCollectionFormViewModel.CollectionView.OfType<ReflexFormViewModel>()))
            {
                SetReflexFormViewModelStatus(collectionView, TympanogramFormViewModelRight);
            }
        }

        /// <summary>
        /// The status switch on a reflex row is active only while the normative box form is
        /// enabled. A null normative form counts as disabled.
        /// </summary>
        private void SetReflexFormViewModelStatus(ReflexFormViewModel viewModel, TympanogramFormViewModel tympanogramFormView)
        {
            viewModel.Status = tympanogramFormView.Status;
            viewModel.IsStatusSwitchActive = NormativeBoxFormViewModel?.FormIsEnabled ?? false;
        }
        #endregion

        #region Load TestData Routines

        /// <summary>
        /// A tympanogram form is enabled when the data holds a tympanogram for that ear. A reflex
        /// collection is enabled when the data holds a reflex for that ear. Null data disables all
        /// four.
        /// </summary>
        private void EnableViewModelFromTestData(ITestData testData)
        {
            TympanogramFormViewModelLeft.FormIsEnabled = EarSideExist(testData, EarSide.Left, false);
            TympanogramFormViewModelRight.FormIsEnabled = EarSideExist(testData, EarSide.Right, false);

            LeftMeasurementCollectionFormViewModel.FormIsEnabled = EarSideExist(testData, EarSide.Left, true);
            RightMeasurementCollectionFormViewModel.FormIsEnabled = EarSideExist(testData, EarSide.Right, true);
        }

        /// <summary>
        /// Returns false when the test data, its impedance measurements or the relevant list is
        /// null. The reflex flag chooses between Tympanograms and Reflexes.
        /// </summary>
        private static bool EarSideExist(ITestData testData, EarSide earSide, bool reflex = false)
        {
            if (!reflex)
                return testData?.Get<IImpedanceMeasurements>()?.Tympanograms?.Any(t => t.EarSide == earSide) ?? false;

            return testData?.Get<IImpedanceMeasurements>()?.Reflexes?.Any(t => t.EarSide == earSide) ?? false;
        }

        #endregion load TestData Routines

        #region Load

        /// <summary>
        /// The handlers are detached first so that filling the forms does not set off the sync
        /// cascade for each property. They are reattached on both exit paths. Only the first test
        /// data whose impedance measurements report tympanometry is used.
        /// </summary>
        public override void Load(IEnumerable<ITestData> testDataList)
        {
            UnRegisterPropertyChangedEvent();
            UnRegisterSyncRequestedEvent();

            var testData = testDataList.FirstOrDefault(t => t.Get<IImpedanceMeasurements>()?.HasTympanometry == true);
            EnableViewModelFromTestData(testData);
            // Without matching data, the forms only receive the enable flags from
            // EnableViewModelFromTestData, which are all false, and keep their other values.
            if (testData == null) // only reset not loaded Viewmodels
            {
                RegisterSyncRequestedEvent();
                RegisterPropertyChangedEvent();
                return;
            }

            var impedanceMeasurements = testData.Get<IImpedanceMeasurements>();

            // The reflex collections are disabled again here. SetConfigData re-enables a
            // collection only when that ear has at least one reflex.
            LeftMeasurementCollectionFormViewModel.FormIsEnabled = false;
            RightMeasurementCollectionFormViewModel.FormIsEnabled = false;

            TympanogramFormViewModelLeft.LoadModel(impedanceMeasurements.Tympanograms?.FirstOrDefault(t => t.EarSide == EarSide.Left));
            TympanogramFormViewModelRight.LoadModel(impedanceMeasurements.Tympanograms?.FirstOrDefault(t => t.EarSide == EarSide.Right));
            // The left tympanogram's normative box takes precedence. The right one is used only
            // when the left box is null.
            NormativeBoxFormViewModel.LoadModel(TympanogramFormViewModelLeft.Model.NormativeBox ?? TympanogramFormViewModelRight.Model.NormativeBox);

            var left = impedanceMeasurements.Reflexes?.Where(t => t.EarSide == EarSide.Left);
            SetConfigData(left, LeftMeasurementCollectionFormViewModel);

            var right = impedanceMeasurements.Reflexes?.Where(t => t.EarSide == EarSide.Right);
            SetConfigData(right, RightMeasurementCollectionFormViewModel);

            // Raised by hand because the handlers were detached while the children changed.
            OnPropertyChanged(nameof(SecondaryLhsViewModel));
            OnPropertyChanged(nameof(SecondaryRhsViewModel));
            OnPropertyChanged(nameof(CombinedReflexFormViewModel));
            OnPropertyChanged(nameof(IsEarSidesInterchanged));

            RegisterPropertyChangedEvent();
            RegisterSyncRequestedEvent();
        }

        /// <summary>
        /// Returns without changes when the collection or the list is null, or when the list is
        /// empty. Otherwise it enables the collection, clears every selection and then selects and
        /// loads each row that matches a reflex on frequency, stimulus type and mode. Rows without
        /// a match stay deselected.
        /// </summary>
        private void SetConfigData(IEnumerable<Reflex> list, MeasurementCollectionFormViewModel collectionFormViewModel)
        {
            if (collectionFormViewModel == null)
            {
                return;
            }

            // Skips the copy when the list is already an array.
            var reflexes = list as Reflex[] ?? list?.ToArray();
            if (reflexes == null || !reflexes.Any())
            {
                return;
            }

            if (reflexes.Any())
            {
                collectionFormViewModel.FormIsEnabled = true;

                DeselectAllReflexes(collectionFormViewModel.CollectionView);

                foreach (var reflex in reflexes)
                {
                    foreach (var row in collectionFormViewModel.CollectionView)
                    {
                        var viewRow = row as ReflexFormViewModel;
                        if (viewRow?.Frequency != reflex.Frequency || viewRow.StimulusType != reflex.StimulusType ||
                            viewRow.ReflexMode != reflex.Mode)
                        {
                            continue;
                        }

                        viewRow.IsSelected = true;
                        viewRow.IsStatusSwitchActive = NormativeBoxFormViewModel?.FormIsEnabled ?? false;
                        viewRow.LoadModel(reflex);
                    }
                }
            }
        }

        /// <summary>
        /// Only ReflexFormViewModel rows are touched. Any other rows in the view are left alone.
        /// </summary>
        private static void DeselectAllReflexes(IEnumerable collectionView)
        {
            foreach (var collectionRow in collectionView)
            {
                if (collectionRow is ReflexFormViewModel reflexRow)
                {
                    reflexRow.IsSelected = false;
                }
            }
        }
        #endregion

        #region AdToTestData

        /// <summary>
        /// Tympanograms are always added, even when the array is empty. Reflexes are added only
        /// when at least one collection is enabled.
        /// </summary>
        public override void AddToTestData<T>(TestDataBuilder<T> testDataBuilder)
        {
            var tympanograms = new List<Tympanogram>();

            AddTympanogram(TympanogramFormViewModelLeft, tympanograms);
            AddTympanogram(TympanogramFormViewModelRight, tympanograms);

            testDataBuilder.AddTympanogramItems(tympanograms.ToArray());

            if (LeftMeasurementCollectionFormViewModel.FormIsEnabled || RightMeasurementCollectionFormViewModel.FormIsEnabled)
            {
                // Get data for Reflex measurements
                var reflexes = new List<Reflex>();

                AddReflexes(LeftMeasurementCollectionFormViewModel, reflexes);
                AddReflexes(RightMeasurementCollectionFormViewModel, reflexes);

                testDataBuilder.AddReflexItems(reflexes.ToArray());
            }
        }

        /// <summary>
        /// Writes the current normative box, or null, into the model before adding it, so the
        /// shared model itself is changed.
        /// </summary>
        private void AddTympanogram(TympanogramFormViewModel viewModel, ICollection<Tympanogram> tympanograms)
        {
            if (viewModel.FormIsEnabled)
            {
                viewModel.Model.NormativeBox = GetNormativeBox;
                tympanograms.Add(viewModel.Model);
            }
        }

        /// <summary>
        /// Takes only selected rows from an enabled collection, in collection view order.
        /// </summary>
        private void AddReflexes(MeasurementCollectionFormViewModel sourceCollection, ICollection<Reflex> reflexes)
        {
            if (!sourceCollection.FormIsEnabled)
            {
                return;
            }

            foreach (ReflexFormViewModel reflexRow in sourceCollection.CollectionView)
            {
                if (reflexRow.IsSelected)
                {
                    reflexes.Add(reflexRow.Model);
                }
            }
        }
        #endregion AdToTestData

        /// <summary>
        /// The tympanogram forms and the normative box are reset before the reflex collections.
        /// With the handlers registered, each of these resets can set off the sync chain.
        /// </summary>
        public override void Reset(DeviceTypeViewModel deviceTypeViewModel)
        {
            m_deviceTypeViewModel = deviceTypeViewModel;

            TympanogramFormViewModelLeft.Reset(deviceTypeViewModel);
            TympanogramFormViewModelRight.Reset(deviceTypeViewModel);
            NormativeBoxFormViewModel.ToDefault(true);

            LeftMeasurementCollectionFormViewModel.Reset(deviceTypeViewModel, true);
            RightMeasurementCollectionFormViewModel.Reset(deviceTypeViewModel, true);
        }
    }
}
