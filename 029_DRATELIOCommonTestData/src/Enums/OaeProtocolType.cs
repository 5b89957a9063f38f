/// <summary>
/// Representation of protocol type (stimulus type) used for measurement.
/// </summary>
namespace DRATELIO.Common.TestData.Enums
{
    /// <summary>
    /// Representation of protocol type (stimulus type) used for measurement.
    /// </summary>
    public enum OaeProtocolType
    {
        /// <summary>
        /// An undefined Oae type.
        /// </summary>
        Undefined,

        /// <summary>
        /// The dp4s measurement.
        /// </summary>
        DP4s,

        /// <summary>
        /// The dp2s measurement.
        /// </summary>
        DP2s,

        /// <summary>
        /// The dp2 to5 measurement.
        /// </summary>
        DP2To5,

        /// <summary>
        /// The dp1 dot5 to6 measurement.
        /// </summary>
        DP1Dot5To6,

        /// <summary>
        /// The dp1 dot6 to8 measurement.
        /// </summary>
        DP1Dot6To8,

        /// <summary>
        /// The dp1 dot5 to12 measurement.
        /// </summary>
        DP1Dot5To12,

        /// <summary>
        ///  The te64s measurement.
        /// </summary>
        TE64s,

        /// <summary>
        /// The te32s measurement.
        /// </summary>
        TE32s,
        /// <summary>
        /// The te1dot5 to4 measurement.
        /// </summary>
        TE1Dot5To4,

        /// <summary>
        /// The te0Dot7 to4.
        /// </summary>
        TE0Dot7To4,

        /// <summary>
        /// Custom made by the user.
        /// </summary>
        Custom,
    }
}
