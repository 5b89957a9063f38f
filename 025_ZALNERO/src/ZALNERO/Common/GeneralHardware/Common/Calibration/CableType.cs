/*
 * Short-backed. The three negative values cover cables that are not connected, unsupported or
 * undefined, and 0 is not a member.
 */
namespace ZALNERO.Common.GeneralHardware.Common.Calibration
{
    public enum CableType : short
    {
        NotConnected = -3,
        Unsupported = -2,
        Undefined = -1,
        Contra = 1,
        Headset = 2,
        Probe = 3
    }
}
