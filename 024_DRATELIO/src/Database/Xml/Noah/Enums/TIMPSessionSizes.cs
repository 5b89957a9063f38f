/*
 * Byte sizes of impedance session records and their test blocks.
 */
namespace DRATELIO.Database.Xml.Noah.Enums
{
    public enum TIMPSessionSizes
    {
        TComplPoint = 6,
        TTympTest = 1538,
        TReflexTest = 796,
        TEtfIntactTest = 4532,
        TEtfPerfTest = 814,
        ImpSession100_0 = 22696,
    }
}
