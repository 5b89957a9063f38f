using System;
using System.Linq;
using System.Windows;
using DRATELIO.AudiometryControlLib.Class;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.SybeNo.Class;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Series;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    /// <summary>
    /// Tone decay diagram of one ear: per tested frequency a staircase that stays at each level for as long as the
    /// tone was heard there and then rises by the increment.
    /// </summary>
    public class ToneDecayDiagramViewModel : PlotModel
    {
        public ToneDecayDiagramViewModel(ToneDecayAudiometryViewModel viewModel)
        {
            PlotType = PlotType.XY;
            PlotAreaBackground = OxyColors.White;
            Axes.AddRange(AxisFactory.CreateToneDecayDiagramAxes());

            var color = EarSideBrushes.Get(viewModel.EarSide).Color.ToOxyColor();
            foreach (var toneDecay in viewModel.Models)
            {
                var series = new LineSeries { Color = color, Title = toneDecay.Frequency.ToKSuffixNumberString() };
                var time = 0.0;
                var level = (double)toneDecay.BaseLevel;
                foreach (var duration in toneDecay.Durations ?? Array.Empty<int>())
                {
                    if (series.Points.Any())
                    {
                        level += toneDecay.Increment;
                    }
                    series.Points.Add(new DataPoint(time, level));
                    time += duration;
                    series.Points.Add(new DataPoint(time, level));
                }
                Series.Add(series);
            }
        }

        /// <summary>
        /// Adapts the line thickness to the height of the plot.
        /// </summary>
        public void UpdateScales(Size size)
        {
            foreach (var series in Series.OfType<LineSeries>())
            {
                series.StrokeThickness = Math.Max(1, 2 * size.Height / 500);
            }
            InvalidatePlot(false);
        }
    }
}
