/*
 * Line styles for the bone curve of a Tone, whose default is Dashed; None is hidden from property
 * grids.
 */
using System.ComponentModel;

namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum BCLineStyleEnum
    {
        /// <summary>
        /// Used for the new data structure (Test Eazy 3)
        /// </summary>
        [Browsable(false)] 
        None,
        
        Dashed,
        Solid,
        NoLine
    }
}
