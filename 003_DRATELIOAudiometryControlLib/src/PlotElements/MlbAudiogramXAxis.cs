/*
 * Builds a fixed axis at the top of the plot that runs from 0 to 2 and labels two positions, 1/3
 * and 5/3, with frequency strings. The constructor takes these strings from the optional range.
 * Without a range, both labels are single spaces and the tick lines are made transparent.
 * GetTickValues supplies the same two positions as labels and major ticks, with no minor ticks.
 */
using System;
using System.Collections.Generic;
using DRATELIO.ViewModelsLib.Class;
using OxyPlot;
using OxyPlot.Axes;

namespace DRATELIO.AudiometryControlLib.PlotElements
{
    public class MlbAudiogramXAxis : LinearAxis
    {
        public MlbAudiogramXAxis((int, int)? xAxisRange)
        {
            // general settings
            AxisTickToLabelDistance = -2;
            FontSize = 16;
            IsPanEnabled= false;
            IsZoomEnabled = false;

            // Functions which returns labels for major ticks
            LabelFormatter = (value) =>
            {
                var val = value;
                // float.Epsilon is tiny, so in practice only the exact double 1.0/3 matches, which
                // is the value GetTickValues passes in. Every other value gets null.
                if (Math.Abs(val - 1.0 / 3) < float.Epsilon)
                {
                    return LocalizedFrequency1;
                }
                if (Math.Abs(val - 5.0 / 3) < float.Epsilon)
                {
                    return LocalizedFrequency2;
                }
                return null;
            };

            MinorGridlineStyle = LineStyle.None;
            MajorGridlineColor = OxyColors.DarkGray;
            MajorGridlineStyle = LineStyle.Solid;
            MajorGridlineThickness = 1d;

            // With the range fixed at 0 to 2, the two ticks fall at one sixth and five sixths of
            // the axis width.
            Minimum = 0;
            Maximum = 2;

            Position = OxyPlot.Axes.AxisPosition.Top;
            // LabelFormatter reads these properties only when it is called, so setting them after
            // the lambda is assigned still takes effect.
            if (xAxisRange != null)
            {
                LocalizedFrequency1 = xAxisRange.Value.Item1.ToKSuffixNumberString();
                LocalizedFrequency2 = xAxisRange.Value.Item2.ToKSuffixNumberString();
            }
            else
            {
                LocalizedFrequency1 = " ";
                LocalizedFrequency2 = " ";
                // The label positions and gridlines stay in place without a range. Only the label
                // text is blanked and the tick lines are hidden.
                TicklineColor = OxyColors.Transparent;
            }
        }

        public string LocalizedFrequency1 { get; set; }
        public string LocalizedFrequency2 { get; set; }

        /// <summary>
        /// Gets the tick values.
        /// </summary>
        /// <param name="majorLabelValues">The major label values.</param>
        /// <param name="majorTickValues">The major tick values.</param>
        /// <param name="minorTickValues">The minor tick values.</param>
        public override void GetTickValues(out IList<double> majorLabelValues, out IList<double> majorTickValues, out IList<double> minorTickValues)
        {
            //das sind die x-Achsenwerte der MLB, also 1/3 oktave und 5/3 oktave
            majorLabelValues = new List<double> { 1.0/3, 5.0/3 };
            // The empty list means no minor ticks are drawn, which matches the hidden minor
            // gridlines.
            minorTickValues = new List<double> { };
            majorTickValues = new List<double> { 1.0 / 3, 5.0 / 3 };
        }
    }
}
