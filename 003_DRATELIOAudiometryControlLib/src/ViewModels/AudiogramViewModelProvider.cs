/*
 * Builds and holds the audiogram view models for a test-data or tone-audiometry collection view
 * model, sorting the factory's output into standard-range, high-frequency and speech slots. The
 * constructor first copies the high-frequency flag from the source, then fills the slots. It
 * applies the source's hearing-loss-grade setting once and subscribes to PropertyChanged so later
 * changes reach the tone audiograms. A resizer and a render-size provider are created last. A
 * command toggles layering on every present audiogram and records a tracking event.
 */
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.AudiometryControlLib.Enums;
using DRATELIO.ViewModelsLib.Class;
using DRATELIO.GuiViewModels.Class;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib;
using DRATELIO.ViewModelsLib.Commands;
using System.Collections.Generic;
using System.Linq;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    public class AudiogramViewModelProvider
    {
        #region Constructors

        public AudiogramViewModelProvider(BaseViewModel baseViewModel)
        {
            // ShowHighFrequencies is copied only from the two known source types; any other base
            // view model leaves it false.
            switch (baseViewModel)
            {
                case TestDataViewModel testDataViewModel:
                    ShowHighFrequencies = testDataViewModel.ShowHighFrequencies;
                    break;
                case ToneAudiometryCollectionViewModel toneAudiometryCollectionViewModel:
                    ShowHighFrequencies = toneAudiometryCollectionViewModel.ShowHighFrequencies;
                    break;
            }

            // Each created view model is routed by type and, for tone audiograms, by frequency
            // range. A later match of the same kind overwrites an earlier one and unmatched kinds
            // are dropped, so any slot can stay null.
            foreach (AudiogramViewModelBase viewModel in AudiogramViewModelFactory.CreateViewModels(baseViewModel))
            {
                switch (viewModel)
                {
                    case AudiogramViewModel audiogramViewModel when audiogramViewModel.FrequencyRange is FrequencyRange.Standard:
                        StandardAudiogramViewModel = audiogramViewModel;
                        // Pure-tone averages come only from the standard-range audiogram; without
                        // one, this stays null.
                        PureToneAveragesInfos = audiogramViewModel.PureToneAveragesInfos;
                        break;
                    case AudiogramViewModel audiogramViewModel when audiogramViewModel.FrequencyRange is FrequencyRange.High:
                        HighFrequencyAudiogramViewModel = audiogramViewModel;
                        break;
                    case SpeechAudiogramViewModel speechAudiogramViewModel:
                        SpeechAudiogramViewModel = speechAudiogramViewModel;
                        break;
                }
            }

            // The current setting is applied once immediately, then again whenever the source
            // raises PropertyChanged for that one property. Test data uses its own flag, while a
            // tone collection uses its device view model's flag.
            if (baseViewModel is TestDataViewModel gradedViewModel)
            {
                ShowHideGradesOfHearingLoss(gradedViewModel.ShowGradesOfHearingLoss);
                gradedViewModel.PropertyChanged += (sender, args) =>
                {
                    if (nameof(TestDataViewModel.ShowGradesOfHearingLoss) == args.PropertyName)
                    {
                        ShowHideGradesOfHearingLoss(gradedViewModel.ShowGradesOfHearingLoss);
                    }
                };
            }
            else if (baseViewModel is ToneAudiometryCollectionViewModel earViewModel)
            {
                ShowHideGradesOfHearingLoss(earViewModel.DeviceViewModel.ShowHearingLossZones);
                earViewModel.DeviceViewModel.PropertyChanged += (sender, args) =>
                {
                    if (nameof(AudiometryDeviceViewModel.ShowHearingLossZones) == args.PropertyName)
                    {
                        ShowHideGradesOfHearingLoss(earViewModel.DeviceViewModel.ShowHearingLossZones);
                    }
                };
            }

            // Created after the audiogram properties are set, since it receives this provider.
            Resizer = new AudiogramResizer(this);

            RenderSizeProvider = new RenderSizeProvider(baseViewModel);

        }

        #endregion Constructors

        #region Properties

        public AudiogramViewModel StandardAudiogramViewModel { get; }

        public AudiogramViewModel HighFrequencyAudiogramViewModel { get; }

        public SpeechAudiogramViewModel SpeechAudiogramViewModel { get; }

        /// <summary>
        /// Evaluated lazily on each enumeration, yielding only the non-null audiograms in the fixed
        /// order standard, high frequency, speech.
        /// </summary>
        public IEnumerable<AudiogramViewModelBase> AllAudiogramViewModels
        {
            get
            {
                if (StandardAudiogramViewModel != null)
                {
                    yield return StandardAudiogramViewModel;
                }

                if (HighFrequencyAudiogramViewModel != null)
                {
                    yield return HighFrequencyAudiogramViewModel;
                }

                if (SpeechAudiogramViewModel != null)
                {
                    yield return SpeechAudiogramViewModel;
                }
            }
        }

        public IEnumerable<PureToneAveragesViewModel> PureToneAveragesInfos { get; }

        public AudiogramResizer Resizer { get; }

        public RenderSizeProvider RenderSizeProvider { get; }

        /// <summary>
        /// Each read creates a new command whose can-execute check always returns true.
        /// </summary>
        public SimpleCommand ToggleLayeringCommand => new SimpleCommand(() => true, ToggleLayering);

        public bool ShowHighFrequencies { get; }

        #endregion Properties

        #region Methods

        /// <summary>
        /// Only the two tone audiograms are updated; the speech audiogram is left unchanged and
        /// missing audiograms are skipped.
        /// </summary>
        private void ShowHideGradesOfHearingLoss(bool show)
        {
            StandardAudiogramViewModel?.ShowHideGradesOfHearingLoss(show);
            HighFrequencyAudiogramViewModel?.ShowHideGradesOfHearingLoss(show);
        }

        private void ToggleLayering()
        {
            AllAudiogramViewModels.ForEach(a => a.ToggleLayering());

            // The tracked value is the foreground ear side of the first audiogram in standard,
            // high, speech order, read after the toggle.
            Tracker.Instance.TrackEvent("TOGGLE", "AudiogramLayering",
                                        "Audiogram layering was toggled.",
                                        (int)AllAudiogramViewModels.First().ForegroundEarSide);
        }

        #endregion Methods
    }
}
