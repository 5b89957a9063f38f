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
        TE0Dot7To4
    }
}
