/*
 * Transducer type codes, 0 to 10. The user slots are at 21 to 23, so 11 to 20 have no member.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TTransType
    {
        tt_Unknown = 0,
        tt_NoTransType = 1,
        tt_TDH39 = 2,
        tt_HDA200 = 3,
        tt_EARTONE3A = 4,
        tt_DT48 = 5,
        tt_TDH49 = 6,
        tt_B71 = 7,
        tt_B72 = 8,
        tt_Beoton = 9,
        tt_Holmberg = 10,
        tt_User1 = 21,
        tt_User2 = 22,
        tt_User3 = 23,
    }
}
