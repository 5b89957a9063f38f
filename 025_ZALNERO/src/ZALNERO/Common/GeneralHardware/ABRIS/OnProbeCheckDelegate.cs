/*
 * Probe check callback taking a probe status value and an error string.
 */
namespace ZALNERO.Common.GeneralHardware.ABRIS
{
    public delegate void OnProbeCheckDelegate(ABRISProbeStatus status, string err);
}
