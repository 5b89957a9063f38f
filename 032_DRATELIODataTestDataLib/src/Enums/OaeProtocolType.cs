/*
 * OAE protocol kinds in DP and TE variants, read through ProtocolType; Undefined is the default 0.
 */
namespace DRATELIO.Data.TestDataLib.Enums
{
    public enum OaeProtocolType
    {
        Undefined,
        DP4s,
        DP2s,
        DP2To5,
        DP1Dot5To6,
        DP1Dot6To8,
        DP1Dot5To12,
        TE64s,
        TE32s,
        TE1Dot5To4,
        TE0Dot7To4,

        // Other names of the members above.
        DP_4_0 = DP4s,
        DP_2_0 = DP2s,
        DP_2_0_5_0 = DP2To5,
        DP_1_5_6_0 = DP1Dot5To6,
        DP_1_6_8_0 = DP1Dot6To8,
        DP_1_5_12_0 = DP1Dot5To12,
        TE_64_0 = TE64s,
        TE_32_0 = TE32s,
        TE_1_5_4_0 = TE1Dot5To4,
        TE_0_7_4_0 = TE0Dot7To4,
        InvalidUnknownOrNotSupported = Undefined
    }
}
