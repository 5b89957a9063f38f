/*
 * Builds one audiogram plot from tone audiometry view models, either for a single ear with
 * SetupDualView or for both ears together with SetupSingleView. Each setup fills in the header,
 * the brush, the pure tone averages and the device, then calls AddSeries and redraws the plot with
 * its data recalculated. AddSeries reads DeviceViewModel, so the device must be assigned before it
 * runs; with no device, no series is added. The grade shading is a fixed set of five rectangle
 * annotations that are added to or removed from the plot on demand.
 */
using System.Collections.Generic;
using System.Linq;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.AudiometryControlLib.Enums;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Annotations;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    /// <summary>
    /// Tone audiogram of the standard or the high frequency range, for one ear (dual view) or both (single view).
    /// </summary>
    public class AudiogramViewModel : AudiogramViewModelBase
    {
        public AudiogramViewModel(FrequencyRange frequencyRange)
        {
            FrequencyRange = frequencyRange;
        }

        public FrequencyRange FrequencyRange { get; }

        public IEnumerable<PureToneAveragesViewModel> PureToneAveragesInfos { get; private set; } =
            Enumerable.Empty<PureToneAveragesViewModel>();

        /// <summary>
        /// Shades the hearing level bands of the grades of hearing loss: up to 25 dB HL normal, then slight up to
        /// 40, moderate up to 60, severe up to 80 and profound beyond.
        /// </summary>
        public void ShowHideGradesOfHearingLoss(bool show)
        {
            // SyncRoot is the lock OxyPlot holds while it updates and renders the model, so the
            // annotation list never changes in the middle of a render.
            lock (SyncRoot)
            {
                foreach (var annotation in m_gradeAnnotations)
                {
                    // The annotation is removed before it is added, so repeated calls with show
                    // set to true never add it twice, and hiding removes it.
                    Annotations.Remove(annotation);
                    if (show)
                    {
                        Annotations.Add(annotation);
                    }
                }
            }
            // Passing false redraws without updating the series data, because only annotations
            // changed.
            InvalidatePlot(false);
        }

        public void SetupDualView(ToneAudiometryCollectionViewModel viewModel)
        {
            EarSide = viewModel.PureToneAveragesViewModel.EarSide;
            Header = viewModel.LocalizedEarSide;
            HeaderBrush = viewModel.EarSideBrush;
            PureToneAveragesInfos = new[] { viewModel.PureToneAveragesViewModel };

            // This must run before AddSeries, which returns early when DeviceViewModel is null.
            AssignDeviceViewModel(viewModel.DeviceViewModel);
            AudiogramLegendViewModel = viewModel.DeviceViewModel.LegendViewModel;

            // The primary items and those of every secondary view model form one series, with this
            // ear in the foreground.
            AddSeries(EarSide, viewModel.ToneAudiometryItems
                .Concat(viewModel.SecondaryViewModels.SelectMany(secondaryViewModel => secondaryViewModel.ToneAudiometryItems)));
            InvalidatePlot(true);
        }

        public void SetupSingleView(ToneAudiometryCollectionViewModel lhsViewModel, ToneAudiometryCollectionViewModel rhsViewModel)
        {
            // Whichever side is present supplies the device and the legend; if both sides are
            // null, the device stays null and AddSeries adds nothing.
            var anyViewModel = lhsViewModel ?? rhsViewModel;
            EarSide = EarSide.Mixed;
            Header = EarSide.Both.ToLocalizedString();
            HeaderBrush = EarSideBrushes.Both;
            PureToneAveragesInfos = new[] { lhsViewModel?.PureToneAveragesViewModel, rhsViewModel?.PureToneAveragesViewModel }
                .Where(p => p != null).ToList();

            AssignDeviceViewModel(anyViewModel?.DeviceViewModel);
            AudiogramLegendViewModel = anyViewModel?.DeviceViewModel.LegendViewModel;

            var lhsItems = lhsViewModel?.ToneAudiometryItems ?? Enumerable.Empty<ToneAudiometryItem>();
            // The left ear is in the foreground unless the settings interchange the ear sides; the
            // comparison with true treats a missing device as not interchanged.
            AddSeries(DeviceViewModel?.SettingsViewModel.ShowEarSidesInterchanged == true ? EarSide.Right : EarSide.Left,
                lhsItems.Merge(rhsViewModel?.ToneAudiometryItems ?? Enumerable.Empty<ToneAudiometryItem>()));
            InvalidatePlot(true);
        }

        /// <summary>
        /// These six limits mark five bands, and band i runs from limits[i] to limits[i + 1]; for
        /// example, grade 2 spans 40 to 60.
        /// </summary>
        private static readonly double[] m_gradeLimits = { -30, 25, 40, 60, 80, 130 };

        /// <summary>
        /// The alpha is 12 times the grade, so grade 0 is fully transparent and grade 4 has alpha
        /// 48; this makes each band darker than the one before. Drawing below the series keeps the
        /// audiogram lines visible.
        /// </summary>
        private readonly RectangleAnnotation[] m_gradeAnnotations = Enumerable.Range(0, 5).Select(grade => new RectangleAnnotation
        {
            MinimumY = m_gradeLimits[grade],
            MaximumY = m_gradeLimits[grade + 1],
            Fill = OxyColor.FromAColor((byte)(12 * grade), OxyColors.Gray),
            Layer = AnnotationLayer.BelowSeries
        }).ToArray();

        private void AddSeries(EarSide foregroundEarSide, IEnumerable<ToneAudiometryItem> toneAudiometryItems)
        {
            if (DeviceViewModel == null)
            {
                return;
            }

            // The items are narrowed with this plot's FrequencyRange and copied into an array, so
            // the series keeps a fixed set of points.
            SeriesCollection.Add(new AudiogramSeries(DeviceViewModel.SettingsViewModel.SymbolSet)
            {
                ItemsSource = toneAudiometryItems.ToAudiogramItems().GetItemsForFrequencyRange(FrequencyRange).ToArray(),
                BcLineStyle = DeviceViewModel.SettingsViewModel.BoneLineStyle,
                ForegroundEarSide = foregroundEarSide,
                Mapping = AudiogramItemMapping
            });
        }
    }
}
