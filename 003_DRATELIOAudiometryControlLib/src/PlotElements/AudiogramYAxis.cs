using System.Collections.Generic;
using System.Linq;
using OxyPlot.Axes;

namespace DRATELIO.AudiometryControlLib.PlotElements
{
    /// <summary>
    /// Hearing level axis of an audiogram.
    /// </summary>
    public class AudiogramYAxis : LinearAxis
    {
        /// <summary>
        /// Gets the hearing levels a tone can take: -10 to 120 dB HL in steps of 5 dB.
        /// </summary>
        public IEnumerable<double> DefaultHearingLevels => Enumerable.Range(-2, 27).Select(i => i * 5.0);

        /// <summary>
        /// Gets or sets whether only every 20 dB are labelled.
        /// </summary>
        public bool HasSparseLabels { get; set; }

        public override void GetTickValues(out IList<double> majorLabelValues, out IList<double> majorTickValues, out IList<double> minorTickValues)
        {
            base.GetTickValues(out majorLabelValues, out majorTickValues, out minorTickValues);
            if (HasSparseLabels)
            {
                majorLabelValues = majorLabelValues.Where(v => v % 20 == 0).ToList();
            }
        }
    }
}
