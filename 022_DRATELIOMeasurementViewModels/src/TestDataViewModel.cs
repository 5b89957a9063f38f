/*
 * Builds one ViewModelProvider and passes most of its values straight through for binding. The
 * provider comes either from stored test data with display options, or from a measurement kind and
 * a device for a new measurement. The page sides are matched by type: tone audiometry sides take
 * the grades-of-hearing-loss switch through their device view models, legend presenters take the
 * legend switch, and impedance collection sides take the stimulus filter. The grades and filter
 * states are kept here and push their value down before raising change notices. The legend state
 * is kept only in the presenters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.Common.TestData.Interface;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Class;
using DRATELIO.MeasurementViewModels.Impedance;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.MeasurementViewModels.Oae;
using DRATELIO.SybeNo.Interface;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Enums;
using DRATELIO.ViewModelsLib.Interface;

namespace DRATELIO.MeasurementViewModels
{
    /// <summary>
    /// Display model of one test: the view models of both page sides, the info below them and the
    /// display states (legend, grades of hearing loss, stimulus filter) the pages switch.
    /// </summary>
    public class TestDataViewModel : BaseViewModel
    {
        /// <summary>
        /// Built once in a constructor; every data property below reads through it, so nothing here
        /// caches test values.
        /// </summary>
        private readonly ViewModelProvider m_viewModelProvider;
        private readonly DisplayOptions m_displayOptions;
        /// <summary>
        /// Starts at Off, but no constructor runs the setter, so the impedance sides keep their own
        /// filter until StimulusFilter is first set.
        /// </summary>
        private StimulusFilterEnum m_stimulusFilter = StimulusFilterEnum.Off;
        private bool m_showGradesOfHearingLoss;

        public TestDataViewModel(ITestData testData)
            : this(testData, DisplayOptions.Default)
        {
        }

        public TestDataViewModel(ITestData testData, DisplayOptions displayOptions)
            : this(testData, displayOptions, null)
        {
        }

        public TestDataViewModel(ITestData testData, DisplayOptions displayOptions, IInterfaceProvider interfaceProvider)
        {
            // A null options argument falls back to the defaults, so later reads of
            // m_displayOptions never meet null.
            m_displayOptions = displayOptions ?? DisplayOptions.Default;
            m_viewModelProvider = new ViewModelProvider(
                testData,
                m_displayOptions.SkipReflexes,
                m_displayOptions.SkipMask,
                m_displayOptions.SkipPureToneAverages,
                m_displayOptions.SkipHighFrequencies,
                interfaceProvider);
            // The setter walks the side view models, so it can only run after the provider above
            // exists.
            if (m_displayOptions.HideGradesOfHearingLoss == false)
            {
                // The ears' hearing-loss-zones flags start off; only options that show the grades are handed on.
                ShowGradesOfHearingLoss = true;
            }
        }

        /// <summary>
        /// Empty view models of a measurement that is about to be made on the given device. A page's
        /// kind of measurement (Audiometry, Impedance, OAE) stands for its standard test.
        /// </summary>
        public TestDataViewModel(MeasurementTypeEnum measurementType, IDeviceProperties deviceProperties, IInterfaceProvider interfaceProvider)
        {
            // This constructor never sets ShowGradesOfHearingLoss, so it stays false and the
            // hearing-loss zones are not switched.
            m_displayOptions = DisplayOptions.Default;
            m_viewModelProvider = new ViewModelProvider(GetStandardMeasurementType(measurementType), deviceProperties, interfaceProvider);
        }

        public MeasurementTypeEnum MeasurementType => m_viewModelProvider.MeasurementType;

        public MeasurementFilterTypeEnum MeasurementFilterType => m_viewModelProvider.MeasurementFilterType;

        public string LongName => m_viewModelProvider.LongName;

        public DateTimeOffset CreateDate => m_viewModelProvider.CreateDate;

        public DeviceViewModel DeviceViewModel => m_viewModelProvider.DeviceViewModel;

        public BaseViewModel LhsViewModel => m_viewModelProvider.LhsViewModel;

        public BaseViewModel RhsViewModel => m_viewModelProvider.RhsViewModel;

        public IEnumerable<EarMeasurementViewModel> BothSidesViewModel => m_viewModelProvider.BothSidesViewModel;

        /// <summary>
        /// Null when HideBottomInfo is set, so the bound area has no view model to show.
        /// </summary>
        public object BottomViewModel => m_displayOptions.HideBottomInfo ? null : m_viewModelProvider.InfoViewModel;

        public bool ShowEarSidesInterchanged => DeviceViewModel.SettingsViewModel.ShowEarSidesInterchanged;

        /// <summary>
        /// An unknown (null) answer from the provider reads as false.
        /// </summary>
        public bool ShowHighFrequencies => m_viewModelProvider.HasAnyEarHighFrequencies.GetValueOrDefault();

        /// <summary>
        /// Only the left side is checked; any other kind of left side gives false.
        /// </summary>
        public bool ShowMask => (LhsViewModel as ToneAudiometryCollectionViewModel)?.ShowMask ?? false;

        /// <summary>
        /// The decay view model wins over the reflex one; the cast lets ?? join the two, and the
        /// result is empty when neither is there.
        /// </summary>
        public string LocalizedReflexMode =>
            ((ImpedanceViewModel)m_viewModelProvider.ValidReflexDecayViewModel ?? m_viewModelProvider.ValidReflexViewModel)?.LocalizedReflexMode ?? string.Empty;

        /// <summary>
        /// Rows of one ear's tone audiometry table; both sides hold the same rows.
        /// </summary>
        public virtual int AudiometryTableRowCount => (LhsViewModel as ToneAudiometryCollectionViewModel)?.ToneAudiometryItems.Count ?? 0;

        public int SpeechAudiometryTableRowCount => m_viewModelProvider.SpeechAudiometryTableRowCount;

        public int FreiburgerAudiometryTableRowCount => m_viewModelProvider.FreiburgerAudiometryTableRowCount;

        public int QuickSinAudiometryTableRowCount => m_viewModelProvider.QuickSinAudiometryTableRowCount;

        /// <summary>
        /// Adds both sides' counts, e.g. 2 averages on the left and 3 on the right give 5; sides
        /// that are not tone audiometry add nothing.
        /// </summary>
        public int PureToneAveragesInfoCount => ToneAudiometryCollections.Sum(c => c.PureToneAveragesViewModel.Count);

        /// <summary>
        /// The larger frequency count of the OAE sides, e.g. 6 left and 4 right give 6; null
        /// frequencies count 0, and DefaultIfEmpty gives 0 instead of an empty Max when neither
        /// side is OAE.
        /// </summary>
        public int OaeFrequencyCount => new[] { LhsViewModel, RhsViewModel }.OfType<OaeViewModel>().Select(o => o.Frequencies?.Count() ?? 0).DefaultIfEmpty().Max();

        public bool SupportsTestComparison => LhsViewModel is ToneAudiometryCollectionViewModel;

        public bool SupportsAudiogramLegend => LhsViewModel is IDiagramLegendPresenter;

        public bool SupportsGradesOfHearingLoss => LhsViewModel is ToneAudiometryCollectionViewModel;

        public bool ShowGradesOfHearingLoss
        {
            get => m_showGradesOfHearingLoss;
            // Private, so only the constructor and the two methods at the end change it; it pushes
            // the value to every tone audiometry side even when it has not changed.
            private set
            {
                m_showGradesOfHearingLoss = value;
                foreach (var collection in ToneAudiometryCollections)
                {
                    collection.DeviceViewModel.ShowHideHearingLossZones(value);
                }

                OnPropertyChanged();
            }
        }

        public bool SupportsFiltering => m_viewModelProvider.SupportsFiltering;

        public bool IsFiltering => StimulusFilterEnum.OnWeighted == m_stimulusFilter;

        /// <summary>
        /// Off and OnUnweighted show every stimulus of the reflex lists; OnWeighted keeps the tone stimuli.
        /// </summary>
        public StimulusFilterEnum StimulusFilter
        {
            get => m_stimulusFilter;
            set
            {
                m_stimulusFilter = value;
                // OnWeighted maps to Tone, Off and OnUnweighted map to All, and any other value,
                // such as Tone or All set directly, is passed on unchanged.
                var filter = StimulusFilterEnum.OnWeighted == value ? StimulusFilterEnum.Tone
                    : StimulusFilterEnum.Off == value || StimulusFilterEnum.OnUnweighted == value ? StimulusFilterEnum.All
                    : value;
                foreach (var collection in new[] { LhsViewModel, RhsViewModel }.OfType<ImpedanceCollectionViewModel>())
                {
                    collection.StimulusFilter = filter;
                }

                OnPropertyChanged();
                // IsFiltering is derived from the filter, so it gets its own notice.
                OnPropertyChanged(nameof(IsFiltering));
            }
        }

        /// <summary>
        /// Rebuilt on each read from the current sides; 0, 1 or 2 entries.
        /// </summary>
        private IEnumerable<ToneAudiometryCollectionViewModel> ToneAudiometryCollections => new[] { LhsViewModel, RhsViewModel }.OfType<ToneAudiometryCollectionViewModel>();

        private IEnumerable<IDiagramLegendPresenter> LegendPresenters => new[] { LhsViewModel, RhsViewModel }.OfType<IDiagramLegendPresenter>();

        /// <summary>
        /// Audiometry maps to ToneAudiometry, Impedance to TympReflex, and both OAE kinds to
        /// OtoacousticEmission; any other type is its own standard.
        /// </summary>
        private static MeasurementTypeEnum GetStandardMeasurementType(MeasurementTypeEnum measurementType)
        {
            switch (measurementType)
            {
                case MeasurementTypeEnum.Audiometry:
                    return MeasurementTypeEnum.ToneAudiometry;
                case MeasurementTypeEnum.Impedance:
                    return MeasurementTypeEnum.TympReflex;
                case MeasurementTypeEnum.OaeDiagnostic:
                case MeasurementTypeEnum.OaeScreening:
                    return MeasurementTypeEnum.OtoacousticEmission;
                default:
                    return measurementType;
            }
        }

        /// <summary>
        /// From OnWeighted it goes to OnUnweighted, from any other value to OnWeighted, so toggling
        /// never returns to Off.
        /// </summary>
        public void ToggleStimulusFilter() => StimulusFilter = IsFiltering ? StimulusFilterEnum.OnUnweighted : StimulusFilterEnum.OnWeighted;

        /// <summary>
        /// Each presenter flips its own state; no state is kept here.
        /// </summary>
        public void ToggleAudiogramLegend()
        {
            foreach (var legendPresenter in LegendPresenters)
            {
                legendPresenter.ToggleDiagramLegend();
            }
        }

        public void ShowHideAudiogramLegend(bool show)
        {
            foreach (var legendPresenter in LegendPresenters)
            {
                legendPresenter.ShowHideDiagramLegend(show);
            }
        }

        /// <summary>
        /// Goes through the setter, so the zones of both tone audiometry sides follow.
        /// </summary>
        public void ToggleGradesOfHearingLoss() => ShowGradesOfHearingLoss = !ShowGradesOfHearingLoss;

        public void ShowHideGradesOfHearingLoss(bool show) => ShowGradesOfHearingLoss = show;
    }
}
