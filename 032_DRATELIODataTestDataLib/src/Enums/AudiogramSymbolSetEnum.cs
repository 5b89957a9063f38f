/*
 * Selects which audiogram symbol set a curve uses; Browsable(false) keeps None out of property
 * grids.
 */
using System.ComponentModel;

namespace DRATELIO.Data.TestDataLib.Enums
{
    /// <summary>
    /// None is value 0, so a Tone whose SymbolSet is never set carries None.
    /// </summary>
    public enum AudiogramSymbolSetEnum
    {
        /// <summary>
        /// Used for the new data structure (Test Eazy 3)
        /// </summary>
        [Browsable(false)]
        None,

        /// <summary>
        /// Standard set of audiogram symbols
        /// </summary>
        International,

        /// <summary>
        /// Standard set of audiogram symbols used in the United States
        /// Only contains symbols for UCL and UCL, no further values
        /// </summary>
        US,

        /// <summary>
        /// Standard set of audiogram symbols used in the United Kingdom
        /// Only contains symbols for UCL and UCL, no further values
        /// </summary>
        UK,

        /// <summary>
        /// Standard set of audiogram symbols used in Australia
        /// Only contains symbols for UCL and UCL, no further values
        /// All air threshold symbols are filled/blacked
        /// </summary>
        Australia,

        /// <summary>
        /// Standard set of audiogram symbols used in Hong Kong
        /// Only contains symbols for UCL and UCL, no further values
        /// </summary>
        HongKong
    }
}
