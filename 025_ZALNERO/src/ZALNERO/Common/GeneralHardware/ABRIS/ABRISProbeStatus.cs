/*
 * Probe status codes 0 to 6, with FAIL set apart at 10.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public enum ABRISProbeStatus
    {
        UNKNOWN,
        LEFT,
        RIGHT,
        OK,
        LEAKING,
        BLOCKED,
        EAR_WAX,
        FAIL = 10
    }
}
