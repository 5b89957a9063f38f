using System.Collections.Generic;
using System.Linq;
using DRATELIO.MeasurementViewModels.Audiometry;
using OxyPlot.Axes;

namespace DRATELIO.AudiometryControlLib.PlotElements
{
    /// <summary>
    /// Logarithmic frequency axis of an audiogram: octave frequencies get major ticks and labels, the frequencies
    /// between them minor ticks.
    /// </summary>
    public class AudiogramXAxis : LogarithmicAxis
    {
        public virtual IEnumerable<int> DefaultFrequencies => AudiometryDeviceSettingsViewModel.DefaultFrequencies;

        /// <summary>
        /// Gets or sets whether only every other octave is labelled.
        /// </summary>
        public bool HasSparseLabels { get; set; }

        public override void GetTickValues(out IList<double> majorLabelValues, out IList<double> majorTickValues, out IList<double> minorTickValues)
        {
            var octaves = DefaultFrequencies.Where(IsOctave).Select(f => (double)f).ToList();
            majorTickValues = octaves;
            majorLabelValues = HasSparseLabels ? octaves.Where((f, index) => index % 2 == 0).ToList() : octaves;
            minorTickValues = DefaultFrequencies.Where(f => !IsOctave(f)).Select(f => (double)f).ToList();
        }

        private static bool IsOctave(int frequency)
        {
            var ratio = frequency / 125;
            return frequency % 125 == 0 && (ratio & (ratio - 1)) == 0;
        }
    }
}
