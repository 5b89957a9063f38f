/*
 * Extends the audiogram x-axis with a fixed high-frequency tick set and places those ticks at
 * evenly spaced steps.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRATELIO.MeasurementViewModels.Audiometry;

namespace DRATELIO.AudiometryControlLib.PlotElements
{
    public class HighFrequencyAudiogramXAxis : AudiogramXAxis
    {
        private List<double> AllTickValues { get; set; }

        public override IEnumerable<int> DefaultFrequencies
        {
            get { return AudiometryDeviceSettingsViewModel.DefaultHighFrequencies; }
        }

        public override void GetTickValues(out IList<double> majorLabelValues, out IList<double> majorTickValues, out IList<double> minorTickValues)
        {
            majorLabelValues = HasSparseLabels ? new List<double> { 10000, 16000 } : new List<double> { 10000, 12500, 16000 };
            minorTickValues = new List<double> { 9000, 10000, 11200, 12500, 14000 };
            majorTickValues = new List<double> { 16000 };
            // Transform reads this list, so GetTickValues must run before any Transform call.
            AllTickValues = minorTickValues.Concat(majorTickValues).ToList();
        }

        public override double Transform(double x)
        {
            // A tick at list index i is drawn at 8000·2^((i+1)/6): 9000 (index 0) goes to about
            // 8980 and 16000 (index 5) to 16000, one sixth-octave per tick. Any other value keeps
            // its own position.
            return AllTickValues.Contains(x) ? base.Transform(8000 * Math.Pow(2, (AllTickValues.IndexOf(x) + 1) / 6.0)) : base.Transform(x);
        }
    }
}
