/*
 * Holds the pressure and volume limits of a normative box, with a text form for display.
 */
using System;
using System.Globalization;

namespace DRATELIO.Common.TestData.Impedance.AdvancedData
{
    public class NormativeBox
    {
        public int MaxPressure { get; set; }
        public double MaxVolume { get; set; }
        public int MinPressure { get; set; }
        public double MinVolume { get; set; }

        /// <summary>
        /// Volumes are rounded to one decimal with halves away from zero and written in invariant
        /// culture, so 0.25 shows as "0.3" with a dot.
        /// </summary>
        public override string ToString() =>
            string.Format(Resource.TM_NORM_VALUES,
                          MinPressure,
                          MaxPressure,
                          Math.Round(MinVolume, 1, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture),
                          Math.Round(MaxVolume, 1, MidpointRounding.AwayFromZero).ToString(CultureInfo.InvariantCulture));
    }
}
