/*
 * Signal type codes, 0 to 9. The user slots are at 21 to 23, so 10 to 20 have no member.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TSignalType
    {
        st_Unknown = 0,
        st_NoSignal = 1,
        st_Tone = 2,
        st_Warble = 3,
        st_NBN = 4,
        st_SN = 5,
        st_WN = 6,
        st_PN = 7,
        st_AUX = 8,
        st_MIC = 9,
        st_User1 = 21,
        st_User2 = 22,
        st_User3 = 23,
    }
}
