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
        Binaural = 5,

        // Names used by other parts.
        AidedLeft,
        AidedRight,
        BA,
        BDPT,
        BTE,
        Free,
        Headphones,
        Inserts,
        Invalid,
        LeftToRight,
        Mixed,
        OneUnknown,
        Optional,
        Soundfield,
        ToBe_Confirmed,

        // Other names of the members above.
        LEFT = Left,
        LeftEar = Left,
        OS = Left,
        L = Left,
        RIGHT = Right,
        RightEar = Right,
        OD = Right,
        BothEars = Both,
        Bilateral = Both,
        LeftRight = Both,
        BINAURAL = Binaural,
        BinauralPresentation = Binaural,
        BinauralSound = Binaural,
        MonauralLeft = Binaural,
        LeftAndRight = Binaural,
        None = Undefined,
        Unknown = Undefined,
        NotDefined = Undefined
    }
}
