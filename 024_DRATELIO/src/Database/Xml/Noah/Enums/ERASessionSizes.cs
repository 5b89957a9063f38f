/*
 * Size constants for ERA sessions; the only member is zero.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum ERASessionSizes
    {
        ERASession100_0 = 0,
    }
}
