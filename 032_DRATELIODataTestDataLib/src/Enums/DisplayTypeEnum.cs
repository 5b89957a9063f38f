/*
 * Ways a curve can be displayed, including the symmetry views described below.
 */
using System.ComponentModel;

namespace DRATELIO.Data.TestDataLib.Enums
{
    /// <summary>
    /// None is value 0 and is hidden by Browsable(false); a Tone starts with None.
    /// </summary>
    public enum DisplayTypeEnum
    {
        /// <summary>
        /// Used for the new data structure (Test Eazy 3)
        /// </summary>
        [Browsable(false)]
        None,
        Table,
        LineChart,
        BarChart,

        /// <summary>
        /// Symmetry curves in one audiogram
        /// </summary>
        OneAudiogram,

        /// <summary>
        /// Symmetry curves in two audiograms
        /// </summary>
        TwoAudiograms,
    }
}
