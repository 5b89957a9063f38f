/*
 * Ipsi is 0 and therefore the default, and Contra is 1.
 */
namespace ZALNERO.Common.GeneralHardware.EP
{
    public enum EPCurveType
    {
        Ipsi = 0x00,
        Contra = 0x01
    }
}
