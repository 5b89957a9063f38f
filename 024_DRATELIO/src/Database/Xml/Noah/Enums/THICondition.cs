/*
 * Hearing instrument condition codes, with user slots at 21 to 23.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum THICondition
    {
        hc_Unknown = 0,
        hc_NoCondition = 1,
        hc_UnAided = 2,
        hc_Aided1 = 3,
        hc_Aided2 = 4,
        hc_User1 = 21,
        hc_User2 = 22,
        hc_User3 = 23,
    }
}
