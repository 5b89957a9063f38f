/*
 * Audiometric point status codes. Values 7 to 20 are unused, and the user slots sit at 21 to 23.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TPointStatus
    {
        ps_Unknown = 0,
        ps_NoStatus = 1,
        ps_AlwaysResponse = 2,
        ps_NoResponse = 3,
        ps_NotMeasureable = 4,
        ps_DidNotTest = 5,
        ps_CouldNotTest = 6,
        ps_User1 = 21,
        ps_User2 = 22,
        ps_User3 = 23,
    }
}
