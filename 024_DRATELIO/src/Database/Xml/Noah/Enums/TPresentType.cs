/*
 * Stimulus presentation type codes, 0 to 8. The user slots are at 21 to 23, leaving 9 to 20
 * without members.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TPresentType
    {
        pt_Unknown = 0,
        pt_NoPresentType = 1,
        pt_Continuos = 2,
        pt_Pulse = 3,
        pt_ABLB = 4,
        pt_AM = 5,
        pt_FM = 6,
        pt_Impulse = 7,
        pt_SiSi = 8,
        pt_User1 = 21,
        pt_User2 = 22,
        pt_User3 = 23,
    }
}
