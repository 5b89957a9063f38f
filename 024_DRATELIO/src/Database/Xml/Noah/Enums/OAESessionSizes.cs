/*
 * Size constants for OAE sessions; the only member is zero.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum OAESessionSizes
    {
        OaeSession200_1_1 = 0,
    }
}
