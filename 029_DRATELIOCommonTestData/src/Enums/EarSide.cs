using System;

namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Representations for the type of a testear and gui button.
    /// </summary>
    [Flags]
    public enum EarSide
    {
        Undefined = 1,

        /// <summary>
        /// The Left ear side.
        /// </summary>
        Left = 2,

        /// <summary>
        /// The right ear sid.
        /// </summary>
        Right = 3,

        /// <summary>
        /// The both ear.
        /// </summary>
        Both = 4,

        /// <summary>
        /// Binaural (not currently in use).
        /// </summary>
        Binaural = 5
    }
}
