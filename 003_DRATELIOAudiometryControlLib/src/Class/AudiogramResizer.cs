using System;
using System.Linq;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.AudiometryControlLib.ViewModels;
using DRATELIO.SybeNo.Class;
using DRATELIO.MeasurementViewModels.Audiometry.Legend;
using OxyPlot.Axes;
using AudiogramSeries = DRATELIO.AudiometryControlLib.PlotElements.AudiogramSeries;

namespace DRATELIO.AudiometryControlLib.Class
{
    /// <summary>
    /// Resizes all markers in a set of audiogram views.
    /// </summary>
    public class AudiogramResizer
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AudiogramResizer"/> class.
        /// </summary>
        /// <param name="viewModelProvider">The set of <see cref="AudiogramViewModel"/> to modify.</param>
        public AudiogramResizer(AudiogramViewModelProvider viewModelProvider)
        {
            ViewModelProvider = viewModelProvider ?? throw new ArgumentNullException();

            // The legend view model can be taken from any set of data plots
            LegendViewModel =
                viewModelProvider.StandardAudiogramViewModel?.AudiogramLegendViewModel ??
                viewModelProvider.SpeechAudiogramViewModel?.AudiogramLegendViewModel;
        }

        /// <summary>
        /// Gets the <see cref="AudiogramViewModelProvider"/> that holds all audiogram plots.
        /// </summary>
        private AudiogramViewModelProvider ViewModelProvider { get; }

        /// <summary>
        /// Gets the <see cref="AudiogramLegendViewModel"/> that is displayed in a <see cref="AudiogramView"/>.
        /// </summary>
        private AudiogramLegendViewModel LegendViewModel { get; }

        /// <summary>
        /// Gets a value indicating whether the <see cref="AudiogramLegendViewModel"/> uses a small scale.
        /// </summary>
        internal bool IsLegendSmallScale => LegendViewModel.UseSmallScale;

        /// <summary>
        /// Updates the display size of the markers of all audiogram plots.
        /// </summary>
        /// <param name="size">The new marker size.</param>
        /// <param name="strokeThickness">The new marker stroke thickness.</param>
        public void UpdateMarkerScale(double size, double strokeThickness)
        {
            ViewModelProvider.AllAudiogramViewModels?.SelectMany(a => a?.SeriesCollection.OfType<AudiogramSeries>())
                .ForEach(a =>
                {
                    a.MarkerSize = size;
                    a.MarkerStrokeThickness = strokeThickness;
                });

            // For masking items, update all masking symbols
            ViewModelProvider.AllAudiogramViewModels?.SelectMany(a => a?.Annotations.OfType<OxyPlot.Annotations.PathAnnotation>())
                .ForEach(a =>
                {
                    a.StrokeThickness = strokeThickness;
                });

            // Update current item
            if (ViewModelProvider.StandardAudiogramViewModel is ActiveAudiogramViewModel current)
            {
                current.MarkerSize = size;
                current.MarkerStrokeThickness = strokeThickness;
            }
        }

        /// <summary>
        /// Updates the labels of the standard <see cref="AudiogramViewModel" />.
        /// </summary>
        /// <param name="sparseFrequencyLabels">Whether the frequency labels are sparse.</param>
        /// <param name="sparseHighFrequencyLabels">Whether the high frequency labels are sparse.</param>
        /// <param name="sparseHearingLevelLabels">Whether the hearing level labels are sparse.</param>
        public void UpdateAxisLabels(
            bool sparseFrequencyLabels,
            bool sparseHighFrequencyLabels,
            bool sparseHearingLevelLabels)
        {
            // Set locally (different model for each view)
            ViewModelProvider.StandardAudiogramViewModel.Axes.OfType<AudiogramXAxis>()
                .ForEach(a => a.HasSparseLabels = sparseFrequencyLabels);

            // Set locally (different model for each view)
            ViewModelProvider.HighFrequencyAudiogramViewModel?.Axes.OfType<AudiogramXAxis>()
                .ForEach(a => a.HasSparseLabels = sparseHighFrequencyLabels);

            // Set globally (same model)
            ViewModelProvider.AllAudiogramViewModels.SelectMany(a => a.Axes).OfType<AudiogramYAxis>()
                .ForEach(a => a.HasSparseLabels = sparseHearingLevelLabels);
        }

        /// <summary>
        /// Updates the labels of the speech <see cref="AudiogramViewModel" />.
        /// </summary>
        /// <param name="sparseLevelLabels">Whether the level labels are sparse.</param>
        /// <param name="sparsePercentageLabels">Whether the percentage labels are sparse.</param>
        public void UpdateSpeechAxisLabels(
            bool sparseLevelLabels,
            bool sparsePercentageLabels)
        {
            ViewModelProvider.SpeechAudiogramViewModel.Axes.OfType<LinearAxis>().Where(a => a.IsHorizontal())
                .ForEach(a => a.MajorStep = sparseLevelLabels ? 20 : 10);

            ViewModelProvider.SpeechAudiogramViewModel.Axes.OfType<LinearAxis>().Where(a => a.IsVertical())
                .ForEach(a => a.MajorStep = sparsePercentageLabels ? 20 : 10);
        }

        /// <summary>
        /// Updates the type of the <see cref="AudiogramLegendViewModel"/>.
        /// </summary>
        /// <param name="smallScale">Whether the legend should use a small scale.</param>
        public void UpdateLegendScale(bool smallScale)
        {
            LegendViewModel.UseSmallScale = smallScale;
        }

        /// <summary>
        /// Updates the visibility of the headline in the <see cref="AudiogramLegendViewModel"/>.
        /// </summary>
        /// <param name="headerVisible">Whether the header should be visible.</param>
        public void UpdateHeaderVisibility(bool headerVisible)
        {
            LegendViewModel.UseNoHeader = !headerVisible;
        }
    }
}
