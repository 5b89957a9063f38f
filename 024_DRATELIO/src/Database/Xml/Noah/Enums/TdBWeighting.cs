/*
 * Decibel weighting codes, with user slots at 21 to 23.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TdBWeighting
    {
        dw_Unknown = 0,
        dw_NodBWeighting = 1,
        dw_HTL = 2,
        dw_SPL = 3,
        dw_ABS = 4,
        dw_CSL = 5,
        dw_User1 = 21,
        dw_User2 = 22,
        dw_User3 = 23,
    }
}
