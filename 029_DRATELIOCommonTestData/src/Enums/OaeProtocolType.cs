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

        // Names used by other parts.
        Automatic,
        NHS_17s,
        NHS_35s,
        NHSD_35s,
        NHSU_35s,
        TE_H,
        TE_M,
        SOAE,
        DPOAE_AbsMonitoring,
        DPOAE_DpGram,
        DPOAE_DpGramSweep,
        DPOAE_GrowdiDAE,
        DPOAE_ITCSDistortion,
        DPOAE_ITCSGrowth,
        DPOAE_ITCSmonitoring,
        TEOAE_NonLinear,
        TEOAE_Transient,

        // Other names of the members above.
        DP2008 = DP4s,
        DP_4_8s = DP4s,
        DP2000 = DP2s,
        DP_2_0s = DP2s,
        DP = DP2To5,
        DP2s5s = DP2To5,
        DPHigh = DP1Dot5To6,
        DP1s5s6s = DP1Dot5To6,
        DPHigh2 = DP1Dot6To8,
        DP1s6s8s = DP1Dot6To8,
        DPHigh3 = DP1Dot5To12,
        DP1s5s12s = DP1Dot5To12,
        TE2008 = TE64s,
        TE_64 = TE64s,
        TE2000 = TE32s,
        TE_32 = TE32s,
        TE = TE1Dot5To4,
        TE1s5s4s = TE1Dot5To4,
        TELow = TE0Dot7To4,
        TE0s7s4s = TE0Dot7To4,
        Unknown = Undefined
    }
}
