using System;
using System.Linq;
using System.Windows.Media;
using DRATELIO.AudiometryControlLib.PlotElements;
using DRATELIO.Common.TestData.Enums;
using DRATELIO.MeasurementViewModels.Audiometry;
using DRATELIO.MeasurementViewModels.Audiometry.Legend;
using DRATELIO.MeasurementViewModels.Interfaces;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Series;

namespace DRATELIO.AudiometryControlLib.ViewModels
{
    /// <summary>
    /// Plot model of one audiogram: axes, annotations and audiogram series, with a header, the device it was
    /// measured with and its legend.
    /// </summary>
    public abstract class AudiogramViewModelBase : PlotModel
    {
        protected AudiogramViewModelBase()
        {
            PlotType = PlotType.XY;
            PlotAreaBackground = OxyColors.White;
        }

        public string Header { get; protected set; }

        public Brush HeaderBrush { get; protected set; }

        public EarSide EarSide { get; set; }

        /// <summary>
        /// Gets the ear side whose lines are drawn on top.
        /// </summary>
        public EarSide ForegroundEarSide => SeriesCollection.OfType<AudiogramSeries>().FirstOrDefault()?.ForegroundEarSide ?? EarSide;

        public AudiometryDeviceViewModel DeviceViewModel { get; private set; }

        public AudiogramLegendViewModel AudiogramLegendViewModel { get; set; }

        public ElementCollection<Series> SeriesCollection => Series;

        /// <summary>
        /// Places an audiogram item at its frequency (or level) and value.
        /// </summary>
        public Func<object, DataPoint> AudiogramItemMapping { get; } =
            item => new DataPoint(((IAudiogramItem)item).Position, ((IAudiogramItem)item).Value);

        public void AssignDeviceViewModel(AudiometryDeviceViewModel deviceViewModel)
        {
            DeviceViewModel = deviceViewModel;
        }

        /// <summary>
        /// Brings the lines of the other ear side to the front.
        /// </summary>
        public void ToggleLayering()
        {
            foreach (var series in SeriesCollection.OfType<AudiogramSeries>())
            {
                series.ForegroundEarSide = series.ForegroundEarSide.ToOpposite();
            }
            InvalidatePlot(false);
        }
    }
}
