/*
 * Size constant for a HIT session; it has one member.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum THITSessionSizes
    {
        HitSession200_0 = 26368,
    }
}
