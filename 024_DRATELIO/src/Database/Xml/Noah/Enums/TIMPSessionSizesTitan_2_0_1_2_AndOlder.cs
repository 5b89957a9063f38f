/*
 * Uses the same members as TIMPSessionSizes. Each value is exactly double, except TComplPoint,
 * which stays at 6.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TIMPSessionSizesTitan_2_0_1_2_AndOlder
    {
        ImpSession100_0 = 45392,
        TTympTest = 3076,
        TReflexTest = 1592,
        TEtfIntactTest = 9064,
        TEtfPerfTest = 1628,
        TComplPoint = 6,
}
}
