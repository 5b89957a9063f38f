/// <summary>
/// Representation of the simple type of the oae (google stimmulus type).
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Representation of the simple type of the oae (google stimmulus type).
    /// </summary>
    public enum OaeSimpleType
    {
        /// <summary>
        /// An undefined oae type.
        /// </summary>
        Undefined,

        /// <summary>
        /// Distortion product oae measurement.
        /// </summary>
        DP,

        /// <summary>
        ///  Transient evoked oae measurement.
        /// </summary>
        TE,

        // Other names of the members above.
        Dp = DP,
        Distorsion = DP,
        Transient = TE,
        Top = TE
    }
}
