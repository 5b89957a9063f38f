/*
 * Sub-measurement codes; after Undefined = -1 they run HL = 0, MCL, UCL.
 */
namespace ZALNERO.Common.GeneralHardware
{
    public enum HWSubMeasurementTypes
    {
        Undefined = -1,
        HL = 0,
        MCL,
        UCL
    }
}
