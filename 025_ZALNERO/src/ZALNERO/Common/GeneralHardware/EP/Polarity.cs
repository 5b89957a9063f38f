/*
 * Alternate is 0 and therefore the default, Condensation is 1 and Rarefaction is 2.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum Polarity
    {
        Alternate = 0x00,
        Condensation = 0x01,
        Rarefaction = 0x02

    }
}
